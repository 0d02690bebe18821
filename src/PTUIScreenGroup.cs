using UnityEngine;

/// <summary>
/// Marks a canvas holding screens; the screen manager registers the screens under it.
/// </summary>
public class PTUIScreenGroup : MonoBehaviour
{
}
