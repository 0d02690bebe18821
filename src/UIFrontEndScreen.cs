/// <summary>
/// Base of the front-end screens: the popup manager on the screen's object refreshes when the
/// screen is entered and runs while it is shown.
/// </summary>
public class UIFrontEndScreen : UIScreen
{
	private FrontEndPopupManager m_popupManager;

	public override void InternalInit()
	{
		m_popupManager = GetComponent<FrontEndPopupManager>();
		base.InternalInit();
	}

	public override void InternalEnterDone()
	{
		base.InternalEnterDone();
		if (m_popupManager != null)
		{
			m_popupManager.InitOrRefresh();
		}
	}

	public override void Process(float fTimeStep)
	{
		base.Process(fTimeStep);
		if (m_popupManager != null)
		{
			m_popupManager.Update_(m_eScreenState, IdleOnCurrentScreen);
		}
	}
}
