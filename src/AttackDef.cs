/*
 * Asset describing an attack, which fills a caller-supplied AttackInfo with its fields and then
 * scales the damage. Player attacks other than Stomp get their damage rebuilt from the player's
 * current stats in CalcRealPlayerDamage, while enemy attacks and Stomp are scaled by the enemy
 * levelling table for the given level.
 */
using UnityEngine;

//=============================================================================
// AttackDef
//=============================================================================

public class AttackDef : ScriptableObject
{
    //=========================================================================
    // Data
    //=========================================================================

    public AttackSource         Source;
    public AttackType           Type;
    public AttackDamageType     DamageType;
    public ItemSlot             PlayerSlot;
    public bool                 Blockable;  
    public AttackHitFlash       HitFlash;
    public bool                 MultiLockOn = false;

    public float                Damage;
    public float                AoEPercentage;
    public float                BlastRadius;
    public float                FalloffPercentage;
    public float                NPCDamageModifier = 1.0f;
    public float                PlayerDamageScale = 1.0f;

    //=========================================================================
    // AttackDef
    //=========================================================================

    public void GetAttackInfo(AttackInfo inf, int iLevel = 1)
    {

        inf.Source = Source;
        inf.Type = Type;
        inf.Slot = PlayerSlot;       
        inf.Blockable = Blockable;      
        // Blocked and Crit are cleared here since inf is caller-supplied and may still hold values
        // from its last use.
        inf.Blocked = false;
        inf.HitFlash = HitFlash;



        inf.Damage = Damage;
        inf.AoEPercentage = AoEPercentage;
        inf.BlastRadius = BlastRadius;
        inf.FalloffPercentage = FalloffPercentage;

        inf.Crit = false;

        inf.DamageType = DamageType;

        inf.Level = iLevel;

        if (Source == AttackSource.Player && Type != AttackType.Stomp)
        {
            CalcRealPlayerDamage(inf);
            // This writes to the definition asset, not to inf.
            NPCDamageModifier = 1.0f;
        }
        else
        {          
            EnemyLevelScaling scale = GameData.GetInstance().GetLevellingData().GetEnemyScalingData(iLevel);
            // Example: Damage 10 with fDamageScale 1.5 at iLevel gives 15.
            inf.Damage = inf.Damage * scale.fDamageScale;
        }
    }

    public void CalcRealPlayerDamage(AttackInfo inf)
    {
        GameDataPlayer playerData = GameData.GetInstance().GetPlayerData();
        PlayerStats Pstats = playerData.GetStats();

        // Slots other than the four weapon slots keep the asset's Damage as the base.
        if (inf.Slot == ItemSlot.Weapon_Gun)
        {
            inf.Damage = Pstats.m_fGunDamage;
        }
        if (inf.Slot == ItemSlot.Weapon_Cannon)
        {
            inf.Damage = Pstats.m_fCannonDamage;
            // Lightning cannons keep the asset's blast radius, and so does any cannon whose stat
            // radius is 0 or less.
            if (Pstats.m_cannonSubtype != ItemSubType.LightningCannon)
            {
                if (Pstats.m_fCannonBlastRadius > 0)
                    inf.BlastRadius = Pstats.m_fCannonBlastRadius;
            }
           
        }
        if (inf.Slot == ItemSlot.Weapon_Carapace)
        {
            inf.Damage = Pstats.m_fCarapaceDamage;
        }
        if (inf.Slot == ItemSlot.Weapon_Melee)
        {
            inf.Damage = Pstats.m_fMeleeDamage;
        }
        //add base vaiance
        inf.Damage = inf.Damage * UnityEngine.Random.Range(0.95f, 1.05f);

         //factor in any weapon upgrades
        inf.Damage = inf.Damage * Pstats.m_fBaseDamageScale;
        //add crit
        if ( inf.Slot !=  ItemSlot.Weapon_Melee && UnityEngine.Random.Range(0.0f, 1.0f) <= Pstats.m_fCritChance)
        {
            inf.Damage = inf.Damage * (1.0f + Pstats.m_fCritDamage);
            inf.Crit = true;
        }
        float fDamageIncrease = ItemEffects.GetInstance().GetItemEffectPercentage(EItemEffectType.DamageIncrease);
        if (fDamageIncrease > 0)
        {
            inf.Damage += inf.Damage * fDamageIncrease;
        }

        //factor in AB weapon upgrades
        inf.Damage *= PlayerDamageScale;
    }
}
