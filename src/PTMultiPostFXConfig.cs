using UnityEngine;

/// <summary>
/// A set of post effects for a mission.
/// </summary>
public class PTMultiPostFXConfig : ScriptableObject
{
}
