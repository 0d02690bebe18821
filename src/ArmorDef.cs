/*
 * Stores an armor's base HP and per-attack-type damage multipliers, and offers static helpers that
 * act through an object's Armor. ApplyResistances scales an attack's Damage in place,
 * ReturnResistance just returns the multiplier, CalcInitialHP derives starting HP from levelling
 * data, and GetMaxLockOns turns resistance and current HP into a hit count.
 */
using UnityEngine;

//=============================================================================
// ArmorDef
//=============================================================================

public class ArmorDef : ScriptableObject
{
    //=========================================================================
    // Data
    //=========================================================================

    public bool         IsPlayer;
    public float        BaseHP = 100;
    /// <summary>
    /// Indexed by (int)AttackType; each entry multiplies incoming damage, so 1 leaves it unchanged
    /// and 0.5 halves it.
    /// </summary>
    public float        [] Resistances = new float[AttackInfo.TotalAttackTypeCount];

    //=========================================================================
    // Static Functions
    //=========================================================================

    public static void ApplyResistances(AttackInfo incomingAttack, AttackableObject obj)
    {
        //No Armour - Take Full Damage
        if (obj.Armor)
        {
            int attackIndex = (int)incomingAttack.Type;
            float resistance = 1.0f;
            // A type index past the array's end keeps the 1.0 multiplier.
            if (attackIndex < obj.Armor.Resistances.Length)
                resistance = obj.Armor.Resistances[attackIndex];
            // Damage 40 with resistance 0.25 becomes 10; the caller's AttackInfo is changed, not a
            // copy.
            incomingAttack.Damage = incomingAttack.Damage * resistance;

        }
    }

    public static float ReturnResistance(AttackInfo incomingAttack, AttackableObject obj)
    {
        //No Armour - Take Full Damage
        if (obj.Armor)
        {
            int attackIndex = (int)incomingAttack.Type;
            float resistance = 1.0f;
            if (attackIndex < obj.Armor.Resistances.Length)
                resistance = obj.Armor.Resistances[attackIndex];
            return resistance;

        }
        return 1.0f;
    }

    //---------------------------------------------------------------------

    public static float CalcInitialHP(AttackableObject obj)
    {
        float result = 1.0f;
        if (obj.Armor)
        {
            // Players ignore Armor.BaseHP and take base HP from levelling data scaled by the
            // player's stats, while enemies scale BaseHP by their level, so BaseHP 100 with
            // fHPScale 1.25 gives 125; an object without Armor gets 1.
            if (obj as Player != null)
            {
                float baseHP = GameData.GetInstance().GetLevellingData().GetPlayerBaseHP();
                result = baseHP * GameData.GetInstance().GetPlayerData().GetStats ().m_fHPScale;
            }
            else
            {
                float baseHP = obj.Armor.BaseHP;
                result = baseHP * GameData.GetInstance().GetLevellingData().GetEnemyScalingData(obj.GetLevel ()).fHPScale;
            }
            result = Mathf.Round(result);
        }
        return result;
    }
    public static int GetMaxLockOns(AttackableObject obj,AttackInfo incomingAttack)
    {
        // Applies resistance to incomingAttack itself, so it leaves with reduced Damage; HP 125
        // against reduced Damage 40 gives 3.125, rounded up to 4.
        ArmorDef.ApplyResistances(incomingAttack,obj);
        return Mathf.CeilToInt(obj.GetHP() / incomingAttack.Damage);
    }
    public bool ValidateResistances()
    {
        int numResistances = 0;
        if (Resistances != null)
            numResistances = Resistances.Length;

        // Missing, short or overlong arrays are rebuilt to TotalAttackTypeCount: existing entries
        // are kept, surplus ones dropped and new ones set to 0, and the method returns true to
        // report the change.
        if(numResistances != AttackInfo.TotalAttackTypeCount)
        {
            float [] tempResistances = new float[AttackInfo.TotalAttackTypeCount];
            for(int i=0; i<tempResistances.Length; i++)
            {
                if (i < numResistances)
                    tempResistances[i] = Resistances[i];
                else
                    tempResistances[i] = 0;
            }
            Resistances = tempResistances;
            return true;
        }       
        return false;        
    }
}
