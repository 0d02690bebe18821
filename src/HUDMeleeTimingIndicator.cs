using UnityEngine;

/// <summary>
/// The HUD's melee timing bar, with the chevrons that mark its hit window.
/// </summary>
public class HUDMeleeTimingIndicator : MonoBehaviour
{
	public GameObject[] m_AllChevrons = new GameObject[0];
}
