/*
 * Lazily created singleton over a static table that maps string IDs to preset enemy and player
 * AttackInfo entries. Get copies a stored entry's fields into a caller-supplied AttackInfo, so the
 * caller's object stays separate from the stored entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackData
{
    private AttackData()
    {
     
    }

    //---------------------------------------------------------------------

    private static AttackData s_Instance = null;

    private static Dictionary<string, AttackInfo> s_Data = new Dictionary<string, AttackInfo>();

    /// <summary>
    /// TryGetValue overwrites this with the found entry, or with null when the ID is missing; it
    /// only serves as scratch storage for Get.
    /// </summary>
    private static AttackInfo s_TempInfo = new AttackInfo();
    //=========================================================================

    public static AttackData GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new AttackData();
        }
        return s_Instance;
    }

    //=========================================================================

    private void AddEnemyAttack( string strID,  AttackType eType, float fBaseDamage, bool bBlockable, float fAoEPercentage = 0f, float fBlastRadius = 0f, float fFallOffPercentage = 0f)
    {
        AttackInfo newInf = new AttackInfo(eType, AttackSource.Enemy, fBaseDamage);

        newInf.Blockable = bBlockable;
        newInf.BlastRadius = fBlastRadius;
        newInf.AoEPercentage = fAoEPercentage;
        newInf.FalloffPercentage = fFallOffPercentage;

        // Dictionary.Add throws ArgumentException if the ID is already registered, so each ID can
        // be added once.
        s_Data.Add(strID, newInf);

    }

    private void AddPlayerAttack(string strID, AttackType eType, float fBaseDamage, float fAoEPercentage = 0f, float fBlastRadius = 0f, float fFallOffPercentage = 0f)
    {
        // Player presets leave Blockable at its default of false.
        AttackInfo newInf = new AttackInfo(eType, AttackSource.Player, fBaseDamage);

        newInf.BlastRadius = fBlastRadius;
        newInf.AoEPercentage = fAoEPercentage;
        newInf.FalloffPercentage = fFallOffPercentage;      

        s_Data.Add(strID, newInf);
    }

    //=========================================================================

    public void Get(string strID, AttackInfo atk)
    {
        // An unknown ID leaves atk unchanged.
        if (s_Data.TryGetValue(strID, out s_TempInfo))
        {
            atk.CopyFrom(s_TempInfo);
        }
    }
}
