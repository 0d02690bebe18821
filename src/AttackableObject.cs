using UnityEngine;

/// <summary>
/// Anything in a mission that can be attacked: it has armour, hit points from its armour and level,
/// and registers with the AttackableObjectManager while enabled.
/// </summary>
public class AttackableObject : MonoBehaviour
{
	public ArmorDef Armor;
	public AttackableLockType BaseType = AttackableLockType.GroundTroop;
	public string UnitID = string.Empty;

	[SerializeField] protected int m_iLevel = 1;
	/// <summary>
	/// The radius of the sphere that must touch the view for the object to count as on screen.
	/// </summary>
	[SerializeField] protected float m_fOnScreenRadius = 1.0f;

	protected float m_fHP;
	protected bool m_bDead = false;
	private bool m_bDamageEnabled = true;
	private AttackableObjectReference m_ref;

	public AttackableObjectReference Ref
	{
		get
		{
			if (m_ref == null)
			{
				m_ref = new AttackableObjectReference(this);
			}
			return m_ref;
		}
	}

	protected virtual void Awake()
	{
		m_fHP = ArmorDef.CalcInitialHP(this);
	}

	protected virtual void OnEnable()
	{
		AttackableObjectManager.Register(this);
	}

	protected virtual void OnDisable()
	{
		AttackableObjectManager.Unregister(this);
	}

	public float GetHP()
	{
		return m_fHP;
	}

	public int GetLevel()
	{
		return m_iLevel;
	}

	public bool IsDead()
	{
		return m_bDead;
	}

	/// <summary>
	/// Needs the camera manager to have processed a frame.
	/// </summary>
	public bool IsOnScreen()
	{
		CameraManager cameraManager = CameraManager.GetInstance();
		return cameraManager != null && cameraManager.FrustumCheck(transform.position, m_fOnScreenRadius);
	}

	public bool CanTakeDamage()
	{
		return m_bDamageEnabled && !m_bDead;
	}

	public void EnableDamage(bool bEnable)
	{
		m_bDamageEnabled = bEnable;
	}

	/// <summary>
	/// Applies the attack through the armour's resistances; at no hit points the object dies.
	/// </summary>
	public virtual void TakeDamage(AttackInfo attack)
	{
		if (!CanTakeDamage() || !enabled)
		{
			return;
		}
		ArmorDef.ApplyResistances(attack, this);
		m_fHP = Mathf.Max(0.0f, m_fHP - attack.Damage);
		if (m_fHP <= 0.0f)
		{
			Kill();
		}
	}

	protected virtual void Kill()
	{
		m_bDead = true;
	}
}
