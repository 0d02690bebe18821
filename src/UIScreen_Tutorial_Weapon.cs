/*
 * Tutorial overlay for weapon aiming. It shows finger animations, info text, a crosshair and an
 * image, and can blur the background around a hole at a target point. SetupScreen runs on Enter,
 * RefreshScreen and app resume, and chooses between the standard animations and force-touch
 * alternatives using m_use3DTouchAlternatives and ForceTouchProcessor.ForceTouchActive. Process
 * steps the animation and ripple particles by unscaled time so they keep moving while the game is
 * paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScreen_Tutorial_Weapon : UIScreen
{

	[SerializeField] private	Transform						TutorialNodeHandTransform;
	[SerializeField] private	Transform						TutorialNodeTextTransform;

	/// <summary>
	/// Decides whether SetupScreen registers and plays the clip and whether Process steps it by
	/// hand.
	/// </summary>
	[SerializeField] private	bool m_AnimationActive;
	[SerializeField] private	Animation		m_Anim; 
	[SerializeField] private	AnimationClip	m_AnimClip;
	/// <summary>
	/// The clip is registered under this name and looked up by it in Process, so both must agree.
	/// </summary>
	[SerializeField] private	string m_AnimName = string.Empty;

	[SerializeField] private	GameObject		m_fingers;
	[SerializeField] private	bool			m_ShowFingersOnEnable = true;
	[SerializeField]
	[Tooltip("Use the blurry background effect with a cut out showing the touch screen")]
	private	bool			m_useBlurredBackground = true;

	[SerializeField]
	[Tooltip("Used to play the particle animation")]
	private ParticleSystem[] m_RippleAnims;

	[SerializeField]
	[Tooltip("Shared parent for all the infotexts gameobjects")]
	private GameObject m_infoTextsFrame;
	[SerializeField]
	[Tooltip("The gameobjets for the individual info text, they are choosen and there active state changed depending on if ShowInfoText() is later called")]
	private GameObject[] m_infoTexts;

	[SerializeField]
	private RectTransform m_CrosshairRectTransform;

	[SerializeField]
	private Image[] m_aCrossHairImageBits;
	[SerializeField]
	private Color m_CrosshairOriginalColor = Color.red;

	[SerializeField]
	private RawImage m_WeaponKnightImage;
	[SerializeField]
	[Tooltip("The path to the graphic, must be inside the Resources/ folder")]
	private string m_weaponKnightImagePath;

	[System.Serializable]
	public class ForceTouchBits
	{
		public PTTextStringID m_mainInstructionalString;

		public Animation m_Anim_3DTouch;
		public GameObject m_fingers_3DTouch;
		[Tooltip("Note this text should include {0} which will be replaced by the time in the PTTextStringID")]
		public string m_stringIDForTwoFingers = "NO_ID";
		[Tooltip("Note this text should include {0} which will be replaced by the time in the PTTextStringID")]
		public string m_stringIDFor3DTouch = "NO_ID";
	}

	[Header("Other Devices (iPhone 6s and above support Force Detection)")]
	[SerializeField]
	private bool m_use3DTouchAlternatives;
	[SerializeField]
	private ForceTouchBits m_3DTouchBits = new ForceTouchBits();

	/// <summary>
	/// Cleared by HideFingers and set by ShowFingers. It pauses the manual animation step without
	/// stopping the ripple particles.
	/// </summary>
	bool m_animCurrentlyActive = true;
	bool UsePressureGridAnims{ get { return ForceTouchProcessor.ForceTouchActive; } }

	public override void Enter()
	{
		base.Enter();
		SetupScreen();
	}

	public override void InternalBeginExit(PTUIScreenActivate eScreenActivate,PTUIScreen nextScreen)
	{
		base.InternalBeginExit(eScreenActivate,nextScreen);

		if(m_useBlurredBackground == true)
		{
			TutorialBackgroundWithHole.GetInstance().FadeOut();
		}
	}

	public override void Process(float fTimeStep)
	{
		base.Process(fTimeStep);

		// Hack in the tutorial animation so it plays when the game is paused
		if( m_AnimationActive && m_animCurrentlyActive )
		{
			// If we're using the alternatives and force touch is available, then we don't play animations at all
			// as they are playing directly through the graphics mesh
			if(false == m_use3DTouchAlternatives || false == UsePressureGridAnims)
			{
				if( m_Anim != null )
				{
					// The state time is advanced by unscaled delta, and the state is enabled just
					// long enough for Sample to apply that pose. Time scale therefore has no
					// effect on the animation.
					m_Anim[m_AnimName].time += Time.unscaledDeltaTime;
					m_Anim[m_AnimName].enabled = true;
					m_Anim.Sample();
					m_Anim[m_AnimName].enabled = false;
				}				
			}
		}

		foreach(ParticleSystem ps in m_RippleAnims)
		{
			// Simulate is called with restart false, so the particles keep advancing from their
			// current state each frame.
			ps.Simulate(Time.unscaledDeltaTime,true,false);
		}
	}

	public void SetTargetScreenPos(Vector2 screenPos, ETutorialBackgroundHoleScale eHoleScale, bool ForceUseBlurredBackground = false)
	{
		// UI nodes use canvas coordinates converted by the HUD.
		Vector2 adjustedScreenPos = Game.GetInstance().GetHUD().ScreenCoordsToCanvasCoords(screenPos);

		if( m_useBlurredBackground == true || ForceUseBlurredBackground == true)
		{
			// The hole needs normalised coordinates. Point (540, 960) on a 1080x1920 screen
			// becomes (0.5, 0.5).
			Vector2 convertedScreenPos = new Vector2( screenPos.x / Screen.width, screenPos.y / Screen.height );
			TutorialBackgroundWithHole.GetInstance().SetHolePos(convertedScreenPos, eHoleScale);
		}

		if( TutorialNodeHandTransform != null && TutorialNodeTextTransform != null )
		{
			TutorialNodeHandTransform.GetComponent<RectTransform>().anchoredPosition = adjustedScreenPos;
			TutorialNodeTextTransform.GetComponent<PTUIKeepOnScreen>().SetDesiredPosition(adjustedScreenPos);
		}
	}

	public void HideFingers()
	{
		m_fingers.SetActive(false);

		if (m_use3DTouchAlternatives == true)
		{
			m_3DTouchBits.m_fingers_3DTouch.SetActive(false);
		}

		m_animCurrentlyActive = false;
	}

	public void ShowFingers()
	{
		bool preferPressureAnims = true;
		// Comparing with preferPressureAnims (true) equals UsePressureGridAnims. Pressure fingers
		// show only when the alternatives are on and force touch is active, otherwise the normal
		// fingers show.
		bool showPressureAnims = m_use3DTouchAlternatives && UsePressureGridAnims == preferPressureAnims;
		bool showNormalAnims = !showPressureAnims;

		m_fingers.SetActive(showNormalAnims);

		if(m_3DTouchBits.m_fingers_3DTouch != null )
		{
			m_3DTouchBits.m_fingers_3DTouch.SetActive(showPressureAnims);
		}

		m_animCurrentlyActive = true;
	}

	public void ShowWeaponKnightImage()
	{
		m_WeaponKnightImage.enabled = true;

		if(null == m_WeaponKnightImage.texture)
		{
			m_WeaponKnightImage.texture = Resources.Load<Texture2D>(m_weaponKnightImagePath);
		}
	}

	public void HideWeaponKnightImage()
	{
		m_WeaponKnightImage.enabled = false;
	}

	public void ShowInfoText(int index)
	{
		bool atLeastOneInfoTextIsShown = false;
		
		for (int i = 0; i < m_infoTexts.Length; i++)
		{
			if (m_infoTexts[i] != null)
			{
				// Only the entry at index becomes active. An index outside the array, such as -1,
				// hides every entry and then the shared frame.
				m_infoTexts[i].SetActive((i == index));

				if (i == index)
				{
					atLeastOneInfoTextIsShown = true;
				}
			}
		}

		if( m_use3DTouchAlternatives )
		{
			// The instruction text switches between the force-touch and two-finger string IDs.
			m_3DTouchBits.m_mainInstructionalString.StringID = UsePressureGridAnims ? m_3DTouchBits.m_stringIDFor3DTouch : m_3DTouchBits.m_stringIDForTwoFingers;
			m_3DTouchBits.m_mainInstructionalString.RefreshTextFromStringID();
		}

		m_infoTextsFrame.SetActive(atLeastOneInfoTextIsShown);
	}

	// The crosshair is a image of 4 circles in formation, which represents the "cross-hair" despite the fact
	// it looks like the futuristic?'taking a picture' icon you see in sci-fi films
	public void SetCrossHairPosition(Vector2 crossHairPosition)
	{
		if( false == m_CrosshairRectTransform.gameObject.activeSelf)
		{
			m_CrosshairRectTransform.gameObject.SetActive(true);
		}

		// Subtracting the hand node's anchored position turns the canvas point into an offset from
		// that node.
		m_CrosshairRectTransform.localPosition = crossHairPosition - TutorialNodeHandTransform.GetComponent<RectTransform>().anchoredPosition;
	}

	public void ResetCrosshairPosition()
	{
		SetCrossHairColor( ECrossHairColor.Original );
		m_CrosshairRectTransform.localPosition = Vector3.zero;

		// Only hide normal crosshairs in a moving tutorial, static tutorials want to show crosshairs
		if( m_use3DTouchAlternatives && UsePressureGridAnims )
		{
			m_CrosshairRectTransform.gameObject.SetActive(false);
		}
	}

	public void SetCrossHairColor(ECrossHairColor color)
	{
		foreach (Image cursorBit in m_aCrossHairImageBits)
		{
			switch(color)
			{
			case ECrossHairColor.Original:
				cursorBit.color = m_CrosshairOriginalColor;
				break;
			case ECrossHairColor.Grey:
			// Any colour other than Original falls through to grey.
			default:
				cursorBit.color = Color.gray;
				break;
			}
		}
	}

	public void RefreshScreen()
	{
		SetupScreen();
	}

	void SetupScreen()
	{
		if( m_ShowFingersOnEnable)
		{
			ShowFingers();
		}

		// The first info text is always shown when the screen is set up.
		ShowInfoText(0);

		ShowWeaponKnightImage();

		bool showStandardAnims = true;
		if( m_use3DTouchAlternatives)
		{
			// With force touch active, the standard fingers, crosshair and Animation component are
			// switched off and the 3D touch animation object is shown instead.
			showStandardAnims = false == UsePressureGridAnims;
			m_fingers.SetActive(showStandardAnims);
			m_CrosshairRectTransform.gameObject.SetActive(showStandardAnims);

			bool showMovingAnims = false == showStandardAnims;
			if(showMovingAnims)
			{
				m_Anim.enabled = false;
			}

			m_3DTouchBits.m_Anim_3DTouch.gameObject.SetActive(showMovingAnims);
		}

		if( showStandardAnims)
		{
			m_Anim.enabled = m_AnimationActive;
			if( m_AnimationActive )
			{
				// The clip is added under m_AnimName on every setup before playing, which the
				// Process lookup relies on.
				m_Anim.AddClip(m_AnimClip,m_AnimName);
				m_Anim.Play();
			}
		}

		if(m_useBlurredBackground == true)
		{
			TutorialBackgroundWithHole.GetInstance().FadeIn();
		}
	}

	void OnApplicationPause(bool isPaused)
	{
		if(!isPaused)
		{
			// On resume Enter runs again, repeating base.Enter and the whole SetupScreen.
			Enter();
		}
	}
}
