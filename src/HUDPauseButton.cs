using UnityEngine;

/// <summary>
/// The HUD's pause button.
/// </summary>
public class HUDPauseButton : MonoBehaviour
{
	/// <summary>
	/// Shows or hides the button.
	/// </summary>
	public void ToggleButton(bool bShow)
	{
		gameObject.SetActive(bShow);
	}
}
