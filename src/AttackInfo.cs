/*
 * Mutable record of one attack: its type, source, damage and area values, plus hit position,
 * normal, collider and source details. The counting statics, taken from the NumberOfPlayerTypes
 * and NumberOfTypes enum members, size per-type tables such as ArmorDef.Resistances.
 */
using UnityEngine;

public class AttackInfo
{
    //=========================================================================
    // Constructor
    //=========================================================================

    public AttackInfo()
    {
        // EMPTY
    }

    //=========================================================================

    public AttackInfo(AttackType t, AttackSource s, float fDamage, string sUnitID = "")
    {
        Type    = t;
        Source  = s;
        Damage  = fDamage;

        // Of the two constructors, only this one sets DirectHit; the parameterless one leaves it
        // false.
        DirectHit = true;

        SourceUnitID = sUnitID;
    }

    public static int PlayerAttackTypeCount = (int) AttackType.NumberOfPlayerTypes;
    /// <summary>
    /// Computed once when the type initializes; ArmorDef.ValidateResistances resizes resistance
    /// arrays to this count.
    /// </summary>
    public static int TotalAttackTypeCount = (int)AttackType.NumberOfTypes;
    //=========================================================================
    // Mutators
    //=========================================================================

    public void CopyFrom(AttackInfo src)
    {
        // Copies a subset: DamageType, Blocked, NPCAttackID, Crit, DirectHit, OriginPos,
        // SourceUnitID and SourceFaction keep the destination's existing values. HitCollider is
        // copied as a reference, Vector3 values by value.
        Type                = src.Type;
        Source              = src.Source;
        Slot                = src.Slot;

        Blockable           = src.Blockable;
        HitFlash            = src.HitFlash;
      
        Damage              = src.Damage;
        AoEPercentage       = src.AoEPercentage;
        BlastRadius         = src.BlastRadius;
        FalloffPercentage   = src.FalloffPercentage;

        HitPos              = src.HitPos;
        HitNormal           = src.HitNormal;
        HitCollider         = src.HitCollider;

        SourcePos           = src.SourcePos;

        Level               = src.Level;
    }

    //=========================================================================
    // Data
    //=========================================================================

    public AttackDamageType     DamageType;
    public AttackType           Type;
    public AttackSource         Source;
    public int                  Level;

    public ItemSlot             Slot;

    public bool                 Blockable;
    public bool                 Blocked;

    public AttackHitFlash       HitFlash;

    public int                  NPCAttackID;

    /// <summary>
    /// ArmorDef multiplies this by a resistance in place and divides HP by it to count lock-ons.
    /// </summary>
    public float                Damage;
    public float                AoEPercentage;
    public float                BlastRadius;
    public float                FalloffPercentage;


    public bool                 Crit;
    public bool                 DirectHit;

    public Vector3              HitPos          = Vector3.zero;
    public Vector3              HitNormal       = Vector3.zero;
    public Collider             HitCollider     = null;

    public Vector3              SourcePos       = Vector3.zero;
    public Vector3              OriginPos       = Vector3.zero;

    public string               SourceUnitID    = string.Empty;
    /// <summary>
    /// Defaults to Ork unless the creator sets it.
    /// </summary>
    public FactionType          SourceFaction   = FactionType.Ork;

   
}
