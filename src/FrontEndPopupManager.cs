using UnityEngine;

/// <summary>
/// Drives front-end popups; InitOrRefresh runs on entry, Update_ each frame with the screen's state
/// and idle flag.
/// </summary>
public class FrontEndPopupManager : MonoBehaviour
{
	[SerializeField]
	private PTUIDialogDefinition m_newVersionAvailableDialogDef;

	private bool m_needToRequestPendingRewards;
	private float m_fTimeIdleOnThisScreen;

	public void InitOrRefresh()
	{
		m_fTimeIdleOnThisScreen = 0f;
		// Crates and a delayed screen each leave immediately, so rewards and notices wait until
		// the next refresh.
		if (FrontEnd.GetInstance().GetSupplyDrops().IsCratesToCollect())
		{
			UIActions.GetInstance().GoToScreen("SupplyDrops");
			return;
		}

		if (!string.IsNullOrEmpty(UIActions.GetInstance().GetDelayedGoToScreenID()))
		{
			string goToScreenID = UIActions.GetInstance().GetDelayedGoToScreenID();
			// Cleared before navigating so the delayed screen is shown only once.
			UIActions.GetInstance().ClearDelayedGoToScreenID();
			UIActions.GetInstance().GoToScreen(goToScreenID);
			return;
		}

		//We can only refresh the server rewards if we're already connected - otherwise, it won't be called until we have connected
		if(BackEnd.GetInstance().IsGameSparksLoggedIn)
		{
			ServerRewardManager.GetInstance().RefreshServerRewards();
			m_needToRequestPendingRewards = false;
		}
		else
		{
			// Picked up in Update_ once GameSparks login completes.
			m_needToRequestPendingRewards = true;
		}

		DailyRewards.GetInstance().OnHitTriggerPoint();

		GameData.GetInstance().DoPatrolSoftNotificationIfNeeded();
	}

	public void Update_(PTUIScreenState currentScreenState, bool idleOnCurrentScreen)
	{
		// Resets the idle timer whenever the screen is inactive or any dialog is showing.
		if (currentScreenState != PTUIScreenState.Active || PTUIDialogManager.GetActiveDialog() != null)
		{
			m_fTimeIdleOnThisScreen = 0f;
		}
		
		// If the screen is faded out don't Check for conflicts and take server settings
		if(currentScreenState == PTUIScreenState.Active && !Global.IsScreenFadedOut())
		{
			if (PTCloudSaveManager.NeedsResolve())
			{
				PTCloudSaveManager.CheckConflicts();
			}
			
			ServerSettingsInterface.GetInstance().DownloadIfDue();
		}
		
		// Rewards, offer-wall gold and restores all wait until cloud-save conflicts are resolved.
		if(!PTCloudSaveManager.NeedsResolveOrResolveInProgress()) // only seek rewards when in the clear for cloud saves.
		{
			if (idleOnCurrentScreen)
			{
				ServerRewardManager serverRewardManager = ServerRewardManager.GetInstance();
				if (m_needToRequestPendingRewards && BackEnd.GetInstance().IsGameSparksLoggedIn)
				{
					serverRewardManager.RefreshServerRewards();
					m_needToRequestPendingRewards = false;
				}

				if (serverRewardManager.GetPendingRewardDataCount() > 0 && !serverRewardManager.BusyAwardingRewards)
				{
					serverRewardManager.StartRewardingProcessNextPendingAward();
				}
			}
		}

		// only give gold if the coast is clear of cloud saves conflicts etc
		if(!PTCloudSaveManager.NeedsResolveOrResolveInProgress())
		{
			// Gold is given only with no dialog active or queued.
			if (idleOnCurrentScreen && !PTUIDialogManager.IsDialogActiveOrQueued()) // dont want to give gold while in a popups.
			{
				if (OfferwallProvider.GetInstance().AnyPendingAwards)
				{
					OfferwallProvider.GetInstance().RewardPendingGold();
				}
			}
		}

		if (m_autoRestoreIsPending)
		{
			if(!PTCloudSaveManager.NeedsResolveOrResolveInProgress())
			{
				if (idleOnCurrentScreen)
				{
					UIPurchaseHelper.GetInstance().StartAutomaticRestorePurchases();
					// Cleared only after starting, so the restore runs at most once per instance.
					m_autoRestoreIsPending = false;
				}
			}
		}

		if (idleOnCurrentScreen)
		{
			// Requires over half a second of idle time; the flag is marked done before requesting
			// so the dialog is asked for once.
			if (m_fTimeIdleOnThisScreen > 0.5f && GameData.GetInstance().NewVersionNotificationRequired())
			{
				GameData.GetInstance().NewVersionNotificationDone();
				UIActions.GetInstance().RequestDialog(m_newVersionAvailableDialogDef);
			}
			m_fTimeIdleOnThisScreen += Time.deltaTime;
		}

		// Runs whether or not idle, whenever crates remain and no dialog is active.
		if(PTUIDialogManager.GetActiveDialog() == null && GameData.GetInstance().GetInventory().GetNumCrates() > 0)
		{
			UIScreen_OpenSalvage.GetInstance().EnterSalvageScreen("Home", null, null);
		}
	}

	// Auto restore purchases
	private bool m_autoRestoreIsPending = true;
}
