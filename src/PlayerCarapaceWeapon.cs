/*
 * Drives a lock-on weapon on a Unity transform: it picks enemies on screen, locks them up to the
 * available charges, and turns the locks into bursts that subclasses fire. BeginTargetLocking
 * clears old locks and builds a lock list through TargetAllEnemies and ProcessEnemyHit.
 * EndTargetLocking releases the HUD indicators and, when shooting is allowed and something is
 * locked, merges the locks into m_attackTargets and sets StartAttack. Each frame Update ticks the
 * cooldown, runs the PrepareFiring or Firing handler, drops dead targets and falls back to
 * Recentering when none remain, then calls Update_Facing. Subclasses supply AmmoDef, Init,
 * Update_Firing and Update_Facing, and can call TurnToTarget and TargetNext to step through
 * targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerCarapaceWeapon : MonoBehaviour
{
    /// <summary>
    /// Countdown set by PrepareFiring and reduced in Update_PrepareFiring; firing starts once it is
    /// at or below zero.
    /// </summary>
    protected float m_burstCoolDown;
    [SerializeField]
    private float m_lockDelay = 0.2f;
    [SerializeField]
    private float m_multiLockDelay = 0.2f;
    protected float m_side = 1f;
    [SerializeField]
    protected Vector2 m_xRotationBounds = new Vector2(-5f, 5f);
    [SerializeField]
    private float m_trackingSpeed = 5f;
    [SerializeField]
    private float m_recenterSpeed = 1f;
    [SerializeField]
    protected float m_burstCoolDownTime = 0.1f;
    [SerializeField]
    private float m_engageDelay = 0.3f;
    /// <summary>
    /// Direction given to Quaternion.LookRotation by TurnToTarget in Turning and the other
    /// non-recentering states.
    /// </summary>
    protected Vector3 m_endFacingVec = Vector3.zero;
    [SerializeField]
    protected float m_rotRandomisation = 10f;
    /// <summary>
    /// Burst targets built by AttackLockedTargets, one entry per object; Update_Internal may set
    /// this to null, so callers check for null first.
    /// </summary>
    protected List<PlayerAttackBurstTarget> m_attackTargets = new List<PlayerAttackBurstTarget>();
    protected float m_rotTimer;
    [SerializeField]
    protected float m_launchOffset = 1f;
    [SerializeField]
    protected Vector3 m_barrellOffset = new Vector3(0, 1, 0);
    /// <summary>
    /// The five priority slots give the order in which TargetAllEnemies groups enemies by BaseType;
    /// slots 2 and 3 both default to LargeUnit.
    /// </summary>
    [SerializeField]
    private AttackableLockType m_lockPriority1 = AttackableLockType.GroundTroop;
    [SerializeField]
    private AttackableLockType m_lockPriority2 = AttackableLockType.LargeUnit;
    [SerializeField]
    private AttackableLockType m_lockPriority3 = AttackableLockType.LargeUnit;
    [SerializeField]
    private AttackableLockType m_lockPriority4 = AttackableLockType.Flying;
    [SerializeField]
    private AttackableLockType m_lockPriority5 = AttackableLockType.Projectile;
    /// <summary>
    /// Must match the number of m_lockPriority fields that TargetAllEnemies puts into its array.
    /// </summary>
    private const int NUM_LOCK_PRIORITIES = 5;
    public static bool ControlToggle = true;
    protected AttackInfo m_attackInfo;
    protected State m_currentState;
    /// <summary>
    /// Charges: locking starts only with full charges, locks are capped by the current charge
    /// count, and BeginFiring consumes one charge per burst.
    /// </summary>
    private PlayerCooldown m_coolDown = new PlayerCooldown();
    /// <summary>
    /// One entry per lock, so an object locked three times appears three times; only its first
    /// entry holds a HUD indicator.
    /// </summary>
    private List<PlayerLockedTarget> m_lockedTargets = new List<PlayerLockedTarget>();
    /// <summary>
    /// World rotation from before the last slerp, so the 10-degree checks in TurnToTarget compare
    /// against the previous call's facing.
    /// </summary>
    protected Quaternion m_prevWorldRot;
    /// <summary>
    /// Scratch list so ValidateTargets never removes from m_attackTargets while looping over it.
    /// </summary>
    private List<AttackableObjectReference> m_deadTargets = new List<AttackableObjectReference>();
    private PlayerLockedTarget m_prevLockedTarget;
    /// <summary>
    /// Incremented once per Update; its parity sets the starting angle of the ray ring in
    /// TargetAllEnemies.
    /// </summary>
    private int m_frameCounter;

    /// <summary>
    /// Subclasses supply the ammo definition; ProcessEnemyHit reads its MultiLockOn flag to decide
    /// whether one enemy may take several locks.
    /// </summary>
    public virtual AttackDef AmmoDef
    {
        get
        {
            return null;
        }
    }

    public float EngageDelay
    {
        get
        {
            return this.m_engageDelay;
        }
    }

    /// <summary>
    /// Passed to ArmorDef.GetMaxLockOns when capping multi-locks; returns m_attackInfo, which
    /// nothing here assigns.
    /// </summary>
    public virtual AttackInfo GetBurstDamage()
    {
        return this.m_attackInfo;
    }

    /// <summary>
    /// Registers this weapon on the root's Player component; a root without one is left unchanged.
    /// </summary>
    public void OnAttach(GameObject playerRoot)
    {
        Player player = playerRoot.GetComponent<Player>();
        if (player != null)
        {
            player.m_CarapaceWeapon = this;
        }
    }

    /// <summary>
    /// Sizes the cooldown from the equipped carapace item. Without one it uses 16 charges and 2 s;
    /// with one, capacity is truncated by the int cast (12.9 gives 12) and reload rate is divided
    /// by 1000 (1500 gives 1.5).
    /// </summary>
    private void Awake()
    {
        InventoryItem equippedItem = GameData.GetInstance().GetActiveKnightState().GetEquippedItem(ItemSlot.Weapon_Carapace);
        int maxCharges = 16;
        float rechargeTime = 2f;
        if (equippedItem != null)
        {
            maxCharges = (int) equippedItem.GetStats().m_fWeaponCapacity;
            rechargeTime = equippedItem.GetStats().m_fReloadRate / 1000f;
        }
        this.m_coolDown.Init(maxCharges, rechargeTime, 1, 0f, 0f);
        this.m_currentState = State.Recentering;
        this.m_prevLockedTarget = null;
        this.m_frameCounter = 0;
        this.m_endFacingVec = Vector3.zero;
        // Starts facing along the parent's forward, which is the identity target that Recentering
        // slerps toward.
        base.transform.localRotation = Quaternion.identity;
        // Runs after the cooldown, state and rotation are reset, so subclass setup sees those
        // values.
        this.Init();
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Order matters: the cooldown ticks first, the state handler may start firing, Update_Internal
    /// may then force Recentering, and facing is updated last from the resulting state.
    /// </summary>
    private void Update()
    {
        this.m_coolDown.Process(Time.deltaTime, true, false);
        switch (this.m_currentState)
        {
            case State.PrepareFiring:
                this.Update_PrepareFiring();
                break;

            case State.Firing:
                this.Update_Firing();
                break;
        }
        this.Update_Internal();
        this.Update_Facing();
        this.m_frameCounter++;
    }

    /// <summary>
    /// Waits out the burst countdown, then begins firing at the first remaining target; the null
    /// check covers Update_Internal having cleared the list.
    /// </summary>
    private void Update_PrepareFiring()
    {
        this.m_burstCoolDown -= Time.deltaTime;
        this.ValidateTargets();
        if ((this.m_attackTargets != null) && (this.GetNumValidTargets() > 0))
        {
            if (this.m_burstCoolDown <= 0f)
            {
                this.BeginFiring(this.m_attackTargets.First());
            }
        }
    }

    /// <summary>
    /// Moves to Firing and spends one charge per burst; a target locked three times (NumBursts 3)
    /// costs three charges.
    /// </summary>
    protected virtual void BeginFiring(PlayerAttackBurstTarget target)
    {
        this.m_currentState = State.Firing;
        this.m_coolDown.ConsumeCharges(target.NumBursts);
    }

    protected virtual void Update_Firing()
    {
    }

    /// <summary>
    /// Runs every frame in every state; once the list is empty or null it is set to null and the
    /// weapon returns to Recentering.
    /// </summary>
    protected virtual void Update_Internal()
    {
        this.ValidateTargets();
        if ((this.m_attackTargets == null) || (this.GetNumValidTargets() == 0))
        {
            this.m_attackTargets = null;
            this.m_currentState = State.Recentering;
        }
    }

    /// <summary>
    /// Two passes: collect invalid references first, then remove each through FindInTargetList.
    /// Since AttackLockedTargets keeps one entry per reference, each removal drops that object
    /// entirely.
    /// </summary>
    private void ValidateTargets()
    {
        this.m_deadTargets.Clear();
        if (this.m_attackTargets != null)
        {
            for (int i = 0; i < this.m_attackTargets.Count; i++)
            {
                if (!this.m_attackTargets[i].AttackRef.IsValid())
                {
                    this.m_deadTargets.Add(this.m_attackTargets[i].AttackRef);
                }
            }
            for (int j = 0; j < this.m_deadTargets.Count; j++)
            {
                PlayerAttackBurstTarget target = this.FindInTargetList(this.m_deadTargets[j]);
                if (target != null)
                {
                    this.m_attackTargets.Remove(target);
                }
            }
        }
    }

    /// <summary>
    /// Counts entries with a valid reference; the list must be non-null, which both callers check
    /// first by short-circuit.
    /// </summary>
    private int GetNumValidTargets()
    {
        int numValid = 0;
        for (int i = 0; i < this.m_attackTargets.Count; i++)
        {
            PlayerAttackBurstTarget target = this.m_attackTargets[i];
            if (target.AttackRef.IsValid())
            {
                numValid++;
            }
        }
        return numValid;
    }

    private void LateUpdate()
    {
    }

    protected virtual void Update_Facing()
    {
    }

    /// <summary>
    /// Drops the finished target, then turns to the next one if any survive validation, else
    /// recenters.
    /// </summary>
    protected virtual void TargetNext(PlayerAttackBurstTarget prev)
    {
        if (prev != null)
        {
            this.m_attackTargets.Remove(prev);
        }
        this.ValidateTargets();
        if ((this.m_attackTargets != null) && (this.m_attackTargets.Count > 0))
        {
            this.m_currentState = State.Turning;
        }
        else
        {
            this.m_currentState = State.Recentering;
        }
    }

    /// <summary>
    /// Orders objects by ascending screen x from the main camera, fetched per comparison. List.Sort
    /// is unstable, so objects with equal x may end up in either order.
    /// </summary>
    protected virtual void SortLeftToRight(ref List<AttackableObject> objsToSort)
    {
        objsToSort.Sort((a1, a2) =>
        {
            Camera mainCamera = CameraManager.GetInstance().GetMainCamera();
            Vector3 screenPos1 = mainCamera.WorldToScreenPoint(a1.transform.position);
            Vector3 screenPos2 = mainCamera.WorldToScreenPoint(a2.transform.position);
            return screenPos1.x.CompareTo(screenPos2.x);
        });
    }

    /// <summary>
    /// Same as SortLeftToRight with the comparison reversed, giving descending screen x.
    /// </summary>
    protected virtual void SortRightToLeft(ref List<AttackableObject> objsToSort)
    {
        objsToSort.Sort((a1, a2) =>
        {
            Camera mainCamera = CameraManager.GetInstance().GetMainCamera();
            Vector3 screenPos1 = mainCamera.WorldToScreenPoint(a1.transform.position);
            Vector3 screenPos2 = mainCamera.WorldToScreenPoint(a2.transform.position);
            return screenPos2.x.CompareTo(screenPos1.x);
        });
    }

    /// <summary>
    /// Arms the burst countdown; TurnToTarget calls this once the weapon is within 10 degrees of
    /// its aim.
    /// </summary>
    private void PrepareFiring()
    {
        this.m_burstCoolDown = this.m_burstCoolDownTime;
        this.m_currentState = State.PrepareFiring;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Draws a 10-unit green line along forward from the barrel position in the editor.
        Vector3 from = base.transform.position + this.m_barrellOffset;
        Gizmos.DrawLine(from, from + base.transform.forward * 10f);
    }

    /// <summary>
    /// Turning aims at m_endFacingVec in world space and hands over to PrepareFiring when within 10
    /// degrees. Recentering slerps the local rotation toward identity at m_recenterSpeed. Any other
    /// state aims at m_endFacingVec in world space without a state change.
    /// </summary>
    protected void TurnToTarget()
    {
        float deltaTime = Time.deltaTime;
        float turnSpeed = this.m_trackingSpeed;
        Quaternion targetRot = Quaternion.identity;
        if (this.m_currentState == State.Turning)
        {
            targetRot = Quaternion.LookRotation(this.m_endFacingVec);
            if (Quaternion.Angle(this.m_prevWorldRot, targetRot) < 10f)
            {
                this.PrepareFiring();
            }
        }
        else if (this.m_currentState == State.Recentering)
        {
            turnSpeed = this.m_recenterSpeed;
            if (Quaternion.Angle(this.m_prevWorldRot, targetRot) < 10f)
            {
                this.m_currentState = State.Recentering;
            }
        }
        else
        {
            targetRot = Quaternion.LookRotation(this.m_endFacingVec);
        }
        // Fractional slerp each frame gives an easing approach rather than a fixed angular speed.
        float t = Mathf.Clamp(deltaTime * turnSpeed, 0f, 1f);
        this.m_prevWorldRot = base.transform.rotation;
        if (this.m_currentState == State.Recentering)
        {
            base.transform.localRotation = Quaternion.Slerp(base.transform.localRotation, targetRot, t);
        }
        else
        {
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, targetRot, t);
        }
    }

    /// <summary>
    /// Merges locks into burst targets: locks [A, A, B] become [A with 2 bursts, B with 1]. The
    /// lock list is then cleared and the state set to StartAttack.
    /// </summary>
    public void AttackLockedTargets()
    {
        foreach (PlayerLockedTarget target in this.m_lockedTargets)
        {
            if ((this.m_attackTargets != null) && (this.m_attackTargets.Count > 0))
            {
                if (this.FindInTargetList(target.m_AttackableRef) != null)
                {
                    this.FindInTargetList(target.m_AttackableRef).NumBursts++;
                    continue;
                }
            }
            if (this.m_attackTargets == null)
            {
                this.m_attackTargets = new List<PlayerAttackBurstTarget>();
            }
            this.m_attackTargets.Add(new PlayerAttackBurstTarget(target.m_AttackableRef, 1));
        }
        this.m_lockedTargets.Clear();
        this.m_currentState = State.StartAttack;
    }

    /// <summary>
    /// Linear search comparing references with ==; returns the first match or null. The list must
    /// be non-null.
    /// </summary>
    public PlayerAttackBurstTarget FindInTargetList(AttackableObjectReference atkRef)
    {
        int index = 0;
        while (index < this.m_attackTargets.Count)
        {
            if (this.m_attackTargets[index].AttackRef == atkRef)
            {
                return this.m_attackTargets[index];
            }
            index++;
        }
        return null;
    }

    public PlayerCooldown GetCooldown()
    {
        return this.m_coolDown;
    }

    /// <summary>
    /// Copies count entries starting at startIndex into destList, then sorts only that copy by
    /// screen x.
    /// </summary>
    private void SortPriorityHostileType(List<AttackableObject> srcList, int startIndex, int count, ref List<AttackableObject> destList, bool leftToRight)
    {
        for (int i = startIndex; i < (startIndex + count); i++)
        {
            destList.Add(srcList[i]);
        }
        if (leftToRight)
        {
            this.SortLeftToRight(ref destList);
        }
        else
        {
            this.SortRightToLeft(ref destList);
        }
    }

    /// <summary>
    /// Picks the object under the aim, lists other enemies by priority group, then locks them in
    /// that order while the lock count stays below the current charges.
    /// </summary>
    private void TargetAllEnemies(Vector3 aimingPos)
    {
        List<AttackableObject> objList = new List<AttackableObject>();
        CameraManager cameraManager = Game.GetInstance().GetCameraManager();
        int numRays = 4;
        // First ray goes through the aim point; up to three more sit on a ring 120 degrees
        // (2.094395 rad) apart, starting straight above (0) or below (PI) on alternate frames.
        float ringAngle = ((this.m_frameCounter & 1) <= 0) ? 0f : Mathf.PI;
        // Ring radius scales with screen height: 64 px at 720, 96 px at 1080.
        float ringRadius = (Screen.height / 720f) * 64f;
        bool foundByRay = false;
        // Stops at the first ray that finds a live on-screen attackable, so at most one object
        // comes from the rays.
        for (int i = 0; (i < numRays) && !foundByRay; i++)
        {
            Vector3 screenPoint = new Vector3(aimingPos.x, aimingPos.y);
            if (i > 0)
            {
                screenPoint.x += ringRadius * Mathf.Sin(ringAngle);
                screenPoint.y += ringRadius * Mathf.Cos(ringAngle);
                ringAngle += 2.094395f;
            }
            Ray ray = cameraManager.GetMainCamera().ScreenPointToRay(screenPoint);
            RaycastHit[] hitArray = Physics.RaycastAll(ray, 10000f, LayerHelper.PlayerShotLayerMask());
            if ((hitArray != null) && (hitArray.Length > 0))
            {
                bool scanDone = false;
                Array.Sort(hitArray, new HitDistanceComparer());
                // Walks hits in the HitDistanceComparer order; a non-attackable hit ends this ray,
                // while dead or off-screen attackables are skipped so objects behind them can
                // still be found.
                for (int j = 0; (j < hitArray.Length) && !scanDone; j++)
                {
                    RaycastHit hit = hitArray[j];
                    AttackableObject attackable = Projectile.GetAttackable(hit.transform.gameObject);
                    if (attackable == null)
                    {
                        scanDone = true;
                    }
                    else
                    {
                        bool isDead = attackable.IsDead();
                        bool isOnScreen = attackable.IsOnScreen();
                        if (!isDead && isOnScreen)
                        {
                            objList.Add(attackable);
                            foundByRay = true;
                            scanDone = true;
                        }
                    }
                }
            }
        }
        List<AttackableObject> enemyObjs = new List<AttackableObject>();
        List<AttackableObject> lockOrder = new List<AttackableObject>();
        AttackableObjectManager.GetEnemyObjects(enemyObjs);
        // The object under the aim, if any, sits at index 0 of objList. firstGroupIndex is the offset
        // to the first priority-group entry, so the sort below skips it.
        int firstGroupIndex = (objList.Count > 0) ? 1 : 0;
        if (objList.Count > 0)
        {
            lockOrder.AddRange(objList);
        }
        AttackableLockType[] lockPriorities = new AttackableLockType[] { this.m_lockPriority1, this.m_lockPriority2, this.m_lockPriority3, this.m_lockPriority4, this.m_lockPriority5 };
        int[] groupSizes = new int[NUM_LOCK_PRIORITIES];
        // Each priority slot adds its matching enemies in turn, so objList ends up grouped by slot
        // order. Each group's size is counted in groupSizes. If two slots hold the same type, the
        // second slot adds nothing, because those objects are already in objList.
        for (int k = 0; k < NUM_LOCK_PRIORITIES; k++)
        {
            using (List<AttackableObject>.Enumerator enumerator = enemyObjs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    AttackableObject current = enumerator.Current;
                    if ((current.BaseType != lockPriorities[k]) || objList.Contains(current))
                    {
                        continue;
                    }
                    bool isDead = current.IsDead();
                    bool isOnScreen = current.IsOnScreen();
                    bool canTakeDamage = current.CanTakeDamage();
                    if (isDead || !isOnScreen)
                    {
                        continue;
                    }
                    if (canTakeDamage)
                    {
                        objList.Add(current);
                        groupSizes[k]++;
                    }
                }
            }
        }
        // Groups are numbered over non-empty groups only: the first is sorted right to left, the
        // second left to right, and so on.
        int groupNumber = 1;
        int groupStart = firstGroupIndex;
        for (int m = 0; m < NUM_LOCK_PRIORITIES; m++)
        {
            if (groupSizes[m] > 0)
            {
                List<AttackableObject> destList = new List<AttackableObject>();
                this.SortPriorityHostileType(objList, groupStart, groupSizes[m], ref destList, (groupNumber % 2) == 0);
                groupStart += groupSizes[m];
                lockOrder.AddRange(destList);
                groupNumber++;
            }
        }
        // Charges are not spent while locking, so numCharges stays the same across this loop and
        // caps the total locks.
        for (int n = 0; n < lockOrder.Count; n++)
        {
            if (!lockOrder[n].IsDead() && lockOrder[n].IsOnScreen())
            {
                int numCharges = this.GetCooldown().GetNumCharges();
                if (this.m_lockedTargets.Count < numCharges)
                {
                    this.ProcessEnemyHit(lockOrder[n], this.GetCooldown().GetMaxCharges(), numCharges);
                }
            }
        }
        if (this.m_lockedTargets.Count != 0)
        {
            PTAudio.GetInstance().Play("Player_CarapaceAim", base.transform.position, false);
        }
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not skip entries; locks whose object is no longer valid
    /// release their HUD indicator and are dropped.
    /// </summary>
    public void UpdateTargetLocking(Vector3 targetPos, float zoomTimer)
    {
        for (int i = this.m_lockedTargets.Count - 1; i >= 0; i--)
        {
            PlayerLockedTarget target = this.m_lockedTargets[i];
            if (!target.m_AttackableRef.IsValid())
            {
                if (target.m_HUDLockedTarget != null)
                {
                    target.m_HUDLockedTarget.Release();
                }
                this.m_lockedTargets.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// A first lock gets a new HUD indicator set up for the object; extra locks on it (bExisting)
    /// carry none. Each lock plays the lock-on sound.
    /// </summary>
    private void LockTarget(bool bExisting, AttackableObject obj)
    {
        PlayerLockedTarget lockedTarget = null;
        if (bExisting)
        {
            lockedTarget = new PlayerLockedTarget(obj.Ref, null, true);
        }
        else
        {
            lockedTarget = new PlayerLockedTarget(obj.Ref, Game.GetInstance().GetHUD().AllocLockedTargetIndicator(), false);
            lockedTarget.m_HUDLockedTarget.Init(obj.Ref);
        }
        this.m_lockedTargets.Add(lockedTarget);
        this.m_prevLockedTarget = lockedTarget;
        PTAudio.GetInstance().Play("Player_CarapaceLockOn", base.transform.position, false);
    }

    /// <summary>
    /// Releases every HUD indicator first. Without shooting, or with nothing locked, the lock
    /// entries stay in the list until the next BeginTargetLocking clears them.
    /// </summary>
    public void EndTargetLocking(bool shootingAllowed)
    {
        foreach (PlayerLockedTarget target in this.m_lockedTargets)
        {
            if (target.m_HUDLockedTarget != null)
            {
                target.m_HUDLockedTarget.Release();
            }
        }
        if (shootingAllowed)
        {
            if (this.m_lockedTargets.Count > 0)
            {
                Analytics.GetCastedInstance().GetStatsTracker().Count(AnalyticsStatsTracker.ECount.CarapaceUses);
                this.AttackLockedTargets();
            }
            else
            {
                this.m_currentState = State.Recentering;
            }
        }
        else
        {
            this.m_currentState = State.Recentering;
        }
        this.m_prevLockedTarget = null;
    }

    /// <summary>
    /// Starts locking only from Idle or Recentering with all charges available. With charges
    /// missing it reports out of ammo; with full charges in another state nothing happens.
    /// </summary>
    public void BeginTargetLocking(Vector3 aimingPos)
    {
        if ((this.m_currentState == State.Idle) || (this.m_currentState == State.Recentering))
        {
            if ((this.m_coolDown.GetNumCharges() == this.m_coolDown.GetMaxCharges()))
            {
                this.m_prevLockedTarget = null;
                if (this.m_lockedTargets != null)
                {
                    this.m_lockedTargets.Clear();
                }
                if (this.m_attackTargets != null)
                {
                    this.m_attackTargets.Clear();
                }
                this.m_currentState = State.Locking;
                this.TargetAllEnemies(aimingPos);
                return;
            }
        }

        if (this.m_coolDown.GetNumCharges() != this.m_coolDown.GetMaxCharges())
        {
            Game.GetInstance().OnWeaponOutOfAmmo(SelectedWeaponType.CarapaceWeapon);
        }
    }

    protected virtual bool WeaponCanTarget(AttackableObject obj)
    {
        return true;
    }

    /// <summary>
    /// Allowed locks per object: 1, or with multi-lock the smallest of the current charges, half
    /// the max rounded up, and the armor limit. Max 16, current 16, armor 4 gives min(min(16, 8),
    /// 4) = 4.
    /// </summary>
    private void ProcessEnemyHit(AttackableObject obj, int maxNumLocks, int currentNumLocks)
    {
        PlayerLockedTarget currentLock = null;
        PlayerLockedTarget firstLock = null;
        int currentLockOns = this.RefreshLockOns(obj, ref currentLock, ref firstLock);
        int maxLocksOnTarget = 1;
        if (this.AmmoDef.MultiLockOn)
        {
            int halfMaxLocks = Mathf.CeilToInt(maxNumLocks / 2f);
            int chargeShare = Mathf.Min(currentNumLocks, halfMaxLocks);
            int maxLockOns = ArmorDef.GetMaxLockOns(obj, this.GetBurstDamage());
            maxLocksOnTarget = Mathf.Min(chargeShare, maxLockOns);
        }
        if (currentLock == null)
        {
            this.ApplyFirstLock(obj);
        }
        // Recounts after the first lock so currentLock and firstLock point at the new entry.
        currentLockOns = this.RefreshLockOns(obj, ref currentLock, ref firstLock);
        if ((currentLock != null) && (currentLockOns < maxLocksOnTarget))
        {
            // Adds extra locks up to the cap while the overall count stays under maxNumLocks; with
            // a cap of 3 this adds two locks and pulses the indicator with 2, then 3.
            for (int i = currentLockOns; i < maxLocksOnTarget; i++)
            {
                if (this.m_lockedTargets.Count < maxNumLocks)
                {
                    float timeLocked = currentLock.m_fTimeLocked;
                    HUDLockedTarget currentLockHUD = firstLock.m_HUDLockedTarget;
                    this.ApplyMultiLock(obj, currentLockOns, timeLocked, currentLockHUD);
                    currentLockOns = this.RefreshLockOns(obj, ref currentLock, ref firstLock);
                }
            }
        }
    }

    /// <summary>
    /// Adds the object's first lock, which owns the HUD indicator.
    /// </summary>
    private void ApplyFirstLock(AttackableObject obj)
    {
        if (this.m_prevLockedTarget != null)
        {
            this.LockTarget(false, obj);
        }
        else
        {
            this.LockTarget(false, obj);
        }
    }

    /// <summary>
    /// Pulses the first lock's indicator with the new total, then adds a lock without its own
    /// indicator.
    /// </summary>
    private void ApplyMultiLock(AttackableObject obj, int currentLockOns, float timeLocked, HUDLockedTarget currentLockHUD)
    {
        if (currentLockHUD != null)
        {
            currentLockHUD.Pulse(currentLockOns + 1);
        }
        this.LockTarget(true, obj);
    }

    private void RefreshCrosshair(Vector3 targetPos, int maxNumLocks, float zoomTimer)
    {
        float colour = 0f;
        if (this.m_lockedTargets.Count >= maxNumLocks)
        {
            colour = 1f;
        }
        Game.GetInstance().GetHUD().SetCrosshairState(HUD.ECrosshairType.LockOn, true, targetPos, colour, 0f, zoomTimer, false);
    }

    /// <summary>
    /// Counts lock entries for obj; currentLock ends as the last match, and firstLock is kept if
    /// the caller already set it, otherwise set to the first match.
    /// </summary>
    private int RefreshLockOns(AttackableObject obj, ref PlayerLockedTarget currentLock, ref PlayerLockedTarget firstLock)
    {
        int numLocks = 0;
        for (int i = 0; i < this.m_lockedTargets.Count; i++)
        {
            if (this.m_lockedTargets[i].m_AttackableRef == obj.Ref)
            {
                numLocks++;
                currentLock = this.m_lockedTargets[i];
                if (firstLock == null)
                {
                    firstLock = currentLock;
                }
            }
        }
        return numLocks;
    }
    /// <summary>
    /// Update calls handlers only for PrepareFiring and Firing; the other states are set and
    /// checked by the locking methods, TurnToTarget and TargetNext.
    /// </summary>
    protected enum State
    {
        Idle,
        StartAttack,
        Turning,
        Recentering,
        ReTarget,
        PrepareFiring,
        Firing,
        Locking
    }
}
