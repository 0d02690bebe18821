using UnityEngine;

/// <summary>
/// Switches the camera's post effects with the device's quality.
/// </summary>
public class PostEffectEnabler : MonoBehaviour
{
}
