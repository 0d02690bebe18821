/// <summary>
/// Base of the front-end screens: the special offer under the screen and the popup manager on the
/// screen's object refresh when the screen is entered; the popup manager runs while it is shown.
/// </summary>
public class UIFrontEndScreen : UIScreen
{
	private FrontEndPopupManager m_popupManager;
	private UISpecialOfferPanel m_specialOffer;

	public override void InternalInit()
	{
		m_popupManager = GetComponent<FrontEndPopupManager>();
		m_specialOffer = GetComponentInChildren<UISpecialOfferPanel>(true);
		base.InternalInit();
	}

	public override void InternalEnterDone()
	{
		base.InternalEnterDone();
		if (m_specialOffer != null)
		{
			m_specialOffer.Refresh();
		}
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
