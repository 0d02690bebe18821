using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-mission tutorial overlay: the large central dialog, the melee hints and demo, the zoom
/// tutorial elements and the background with a hole.
/// </summary>
public class TutorialHUD : MonoBehaviour
{
	[SerializeField] private GameObject m_largeCentralDialog;
	[SerializeField] private PTTextMeshPro m_largeCentralText;
	[SerializeField] private GameObject m_tapOnMeleeIndicator;
	[SerializeField] private GameObject m_demoText;
	[SerializeField] private GameObject m_meleeBarInteraction;
	[SerializeField] private GameObject m_zoomTutorialElements;
	[SerializeField] private RawImage m_zoomKnightImage;
	[SerializeField] private string m_zoomKnightImagePath = string.Empty;

	private float m_fMeleeBarInteractionAnimTime = 0.0f;

	/// <summary>
	/// Shows or hides the large central dialog with a string; iIndex picks one of its layouts
	/// (-1: the default).
	/// </summary>
	public void ToggleLargeCentralDialog(bool bVisible, string stringID, int iIndex)
	{
		m_largeCentralDialog.SetActive(bVisible);
		m_largeCentralText.text = GameText.Get(stringID);
	}

	public void ToggleTapOnMeleeIndicator(bool bShow)
	{
		m_tapOnMeleeIndicator.SetActive(bShow);
	}

	public void ToggleDemoText(bool bShow)
	{
		m_demoText.SetActive(bShow);
	}

	public void ToggleMeleeBarInteraction(bool bShow)
	{
		m_meleeBarInteraction.SetActive(bShow);
		m_fMeleeBarInteractionAnimTime = 0.0f;
	}

	public void UpdateMeleeBarInteractionAnim(float fTimeStep)
	{
		m_fMeleeBarInteractionAnimTime += fTimeStep;
	}

	public void ToggleZoomTutorialElements(bool bShow)
	{
		m_zoomTutorialElements.SetActive(bShow);
	}

	public void LoadZoomKnightImg()
	{
		m_zoomKnightImage.texture = Resources.Load<Texture2D>(m_zoomKnightImagePath);
	}

	/// <summary>
	/// Fades the background in with its hole at a screen position (in pixels), or out.
	/// </summary>
	public void ToggleBackgroundWithHole(bool bShow, Vector2 vScreenPos, ETutorialBackgroundHoleScale eScale)
	{
		TutorialBackgroundWithHole background = TutorialBackgroundWithHole.GetInstance();
		if (bShow)
		{
			background.SetHolePos(new Vector2(vScreenPos.x / Screen.width, vScreenPos.y / Screen.height), eScale);
			background.FadeIn();
		}
		else
		{
			background.FadeOut();
		}
	}
}
