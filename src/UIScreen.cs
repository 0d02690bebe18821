/*
 * Screen base that shows the currency bar on entry when it is flagged, and hides it on exit unless
 * the next screen also uses it. It also reports whether the screen is idle.
 */
using UnityEngine;


public class UIScreen : PTUIScreen
{
	[SerializeField]
	private bool UsesCurrencyBar = false;
	[SerializeField]
	private bool UsesInGameUIBanners = false;
	[SerializeField]
	private bool AllowCameraRotation = true;

	public void GoToScreen( string strScreenID )
	{
		PTUIScreenManager.ActivateScreen(strScreenID);
	}

	public bool UsesBanners()
	{
		return UsesInGameUIBanners;
	}

	protected void EnableCurrencyBar(bool enable)
	{
		UsesCurrencyBar = enable;
	}
	
	public override void InternalInit()
	{
		base.InternalInit();
	}
	
	public override void InternalEnter(PTUIScreenActivate eScreenActivate)
	{
		base.InternalEnter(eScreenActivate);
		
		if (UsesCurrencyBar)
		{
			UICurrencyBar.GetInstance().Show();
		}
	}

	public override void InternalBeginExit(PTUIScreenActivate eScreenActivate, PTUIScreen nextScreen)
	{
		UIScreen screen = nextScreen as UIScreen;

		// A next screen that is not a UIScreen counts as not using the bar; the bar is hidden
		// before the base exit runs.
		if ((screen == null) || (!screen.UsesCurrencyBar))
		{
			UICurrencyBar.GetInstance().Hide();
		}

		base.InternalBeginExit(eScreenActivate, nextScreen);
	}
	
	/// <summary>
	/// A screen is idle only when no dialog is active or queued, its own state is Active, and the
	/// screen manager's next screen is this one.
	/// </summary>
	public virtual bool IdleOnCurrentScreen
	{
		get
		{
			// To be an idling screen, you need to be...
			
			// ... active on screen
			if (PTUIDialogManager.IsDialogActiveOrQueued() || m_eScreenState != PTUIScreenState.Active)
			{
				return false;
			}
			
			// ... not on the way to somewhere else
			if (PTUIScreenManager.GetInstance().GetNextScreen() != this)
			{
				return false;
			}
			
			return true;
		}
	}

	public bool IsCameraRotationAllowed()
	{
		return AllowCameraRotation;
	}
}
