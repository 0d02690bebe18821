/*
 * Hands out locked-target markers from a reusable pool, records whether the crosshair is visible,
 * toggles the shield button and melee bar, and shows timed notices. A notice is turned on with a
 * timer, which Update counts down by RealTime.deltaTime, hiding the notice when it reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-mission HUD: the crosshair, the locked-target indicators and the timed notices.
/// </summary>
public class HUD : MonoBehaviour
{
	public enum ECrosshairType
	{
		Default,
		LockOn,
	}

	public HUDMeleeTimingIndicator m_MeleeTimingIndicator;

	[SerializeField] private HUDLockedTarget m_lockedTargetTemplate;
	[SerializeField] private HUDPauseButton m_pauseButton;
	[SerializeField] private GameObject m_shieldButton;
	[SerializeField] private GameObject m_cutsceneWeaponsDisabledText;
	[SerializeField] private GameObject m_outOfAmmoText;
	[SerializeField] private float m_fNoticeTime = 2.0f;

	private List<HUDLockedTarget> m_lockedTargets = new List<HUDLockedTarget>();
	private Dictionary<GameObject, float> m_noticeTimers = new Dictionary<GameObject, float>();

	private bool m_bCrosshairVisible = false;

	/// <summary>
	/// A free indicator, reused or copied from the template.
	/// </summary>
	public HUDLockedTarget AllocLockedTargetIndicator()
	{
		// Release deactivates a marker, so an inactive one is free to reuse; a copy of the
		// template is made only when none is free, so the list never shrinks.
		foreach (HUDLockedTarget indicator in m_lockedTargets)
		{
			if (!indicator.gameObject.activeSelf)
			{
				indicator.gameObject.SetActive(true);
				return indicator;
			}
		}
		HUDLockedTarget added = Instantiate(m_lockedTargetTemplate, transform);
		added.gameObject.SetActive(true);
		m_lockedTargets.Add(added);
		return added;
	}

	public void SetCrosshairState(ECrosshairType eType, bool bVisible, Vector3 vScreenPos, float fColour, float fSpread, float fZoomTimer, bool bInstant)
	{
		m_bCrosshairVisible = bVisible;
	}

	public bool IsCrosshairVisible()
	{
		return m_bCrosshairVisible;
	}

	public HUDPauseButton GetPauseButton()
	{
		return m_pauseButton;
	}

	public void ToggleAbilityToBlockWithShield(bool bEnabled)
	{
		m_shieldButton.SetActive(bEnabled);
	}

	public void ToggleMeleeBar(bool bShow)
	{
		m_MeleeTimingIndicator.gameObject.SetActive(bShow);
	}

	/// <summary>
	/// A screen position (pixels) on the HUD's canvas.
	/// </summary>
	public Vector2 ScreenCoordsToCanvasCoords(Vector2 vScreenPos)
	{
		// Scales pixels by the canvas-to-screen ratio: on a 1920-pixel-wide screen with a 960-wide
		// canvas, x 480 becomes 240.
		RectTransform canvas = transform as RectTransform;
		if (canvas == null)
		{
			return vScreenPos;
		}
		Rect rect = canvas.rect;
		return new Vector2(vScreenPos.x / Screen.width * rect.width, vScreenPos.y / Screen.height * rect.height);
	}

	public void TriggerCutsceneWeaponsDisabledText()
	{
		ShowNotice(m_cutsceneWeaponsDisabledText);
	}

	public void ShowOutOfAmmo(SelectedWeaponType weapon)
	{
		ShowNotice(m_outOfAmmoText);
	}

	private void ShowNotice(GameObject notice)
	{
		notice.SetActive(true);
		// Showing a notice that is already up restarts its full time rather than adding to it.
		m_noticeTimers[notice] = m_fNoticeTime;
	}

	void Update()
	{
		// The keys are copied first because entries are removed inside the loop.
		foreach (GameObject notice in new List<GameObject>(m_noticeTimers.Keys))
		{
			m_noticeTimers[notice] -= RealTime.deltaTime;
			if (m_noticeTimers[notice] <= 0.0f)
			{
				notice.SetActive(false);
				m_noticeTimers.Remove(notice);
			}
		}
	}
}
