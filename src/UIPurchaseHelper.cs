/*
 * Runs in-app purchase and restore flows through the store wrapper and shows dialogs and
 * notifications along the way. Callers push post-purchase actions onto a stack, and StartPurchase
 * pops the top one as the current action. PurchaseEnded runs that action's completed callback on
 * success, and DoEndOfPurchaseFlow runs its acknowledge callback once. A restore starts in
 * StartRestorePurchases and is then polled in Update, which handles at most one restore event per
 * frame; automated restores show no dialogs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPurchaseHelper : MonoBehaviour
{
	public delegate void PurchaseFlowCompletedFunc();
	public delegate void PurchaseFlowAcknowledgedFunc();

	/// <summary>
	/// Pairs a callback for a successful purchase with one for when the user acknowledges the end
	/// of the flow; either may be null and is then skipped.
	/// </summary>
	public class PostPurchaseAction
	{
		PurchaseFlowCompletedFunc m_purchaseFlowCompletedAction = null;
		PurchaseFlowAcknowledgedFunc m_purchaseFlowAcknowlegedAction = null;

		public PostPurchaseAction(PurchaseFlowCompletedFunc comp, PurchaseFlowAcknowledgedFunc ack)
		{
			m_purchaseFlowCompletedAction = comp;
			m_purchaseFlowAcknowlegedAction = ack;
		}

		public void ExecuteCompletedAction()
		{
			if (m_purchaseFlowCompletedAction != null)
			{
				m_purchaseFlowCompletedAction();
			}
		}

		public void ExecuteAcknowledgeAction()
		{
			if (m_purchaseFlowAcknowlegedAction != null)
			{
				m_purchaseFlowAcknowlegedAction();
			}
		}

		public void Execute()
		{
			ExecuteCompletedAction();
			ExecuteAcknowledgeAction();
		}
	}


	private const float c_restorePurchaseTimeout = 5.0f;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so GetInstance returns null outside that span.
	/// </summary>
	private static UIPurchaseHelper m_Singleton;
	/// <summary>
	/// StartPurchase pops the top of this stack, so the most recently pushed action belongs to the
	/// next purchase.
	/// </summary>
	private Stack<PostPurchaseAction> m_postPurchaseActionStack = new Stack<PostPurchaseAction>();
	[SerializeField]
	private PTUIDialogDefinition m_Purchasing;
	[SerializeField]
	private PTUIDialogDefinition m_CouldntStartPurchase;
	[SerializeField]
	private PTUIDialogDefinition m_CouldntConnectToStore;
	[SerializeField]
	private PTUIDialogDefinition m_NoInternet;
	[SerializeField]
	private PTUIDialogDefinition m_RestoreItemSuccess;
	[SerializeField]
	private PTUIDialogDefinition m_RestoreItemFail;
	[SerializeField]
	private PTUIDialogDefinition m_RestoreProcessFail;
	[SerializeField]
	private PTUIDialogDefinition m_Restoring;

	/// <summary>
	/// Action for the purchase in progress; it is cleared on cancel or failure, and by
	/// DoEndOfPurchaseFlow.
	/// </summary>
	private PostPurchaseAction m_currentPostPurchaseAction = null;
	private int m_restoredItems = 0;
	private bool m_bRestoreInProgress = false;
	private bool m_bRestoreIsAutomated = false;		//when not manually started by user
	private bool m_bWaitOneFrame = false;
	
	
	public static UIPurchaseHelper GetInstance()
	{
		return m_Singleton;
	}

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		m_Singleton = null;
	}

	public void StartPurchase(PTIAPItem item)
	{
		print("Start purchase: pop current - " + m_postPurchaseActionStack.Count);
		
		// The action is popped even if the purchase then fails to start; with an empty stack the
		// purchase has no follow-up actions.
		if (m_postPurchaseActionStack.Count > 0)
		{
			m_currentPostPurchaseAction = m_postPurchaseActionStack.Pop();
		}
		else
		{
			print("Start purchase: Set to NULL");
			m_currentPostPurchaseAction = null;
		}
		
		// In-game purchases skip the store availability check.
		if (item.InGamePurchase || PTIAPs.GetInstance().CanPurchase())
		{
			if (PTIAPs.GetInstance().PurchaseProduct(item, PurchaseEnded, PurchaseInProg)) 
			{
				PTUIDialogManager.QueueDialog(m_Purchasing, PTUIDialogManager.BackgroundMode.Blur); 
				PTUIDialogManager.GetDefaultDialog().EnableButtonB(string.Empty);			//hack!
			}
			else
			{
				PTUIDialogManager.QueueDialog(m_CouldntStartPurchase, PTUIDialogManager.BackgroundMode.Blur); 
			}
		}
		else
		{
			PTUIDialogManager.QueueDialog(m_CouldntConnectToStore, PTUIDialogManager.BackgroundMode.Blur); 
		}
	}

	/// <summary>
	/// Store callback for a finished purchase. It updates the default dialog's message for the
	/// three listed results, and re-enables its B button with the OK label for every result.
	/// </summary>
	private void PurchaseEnded(EPurchaseResult result, string message, string transactionId, string receipt, string receiptSignature, string productID)
	{
		PTUIDefaultDialog dialog = PTUIDialogManager.GetDefaultDialog();
		switch (result)
		{
			case EPurchaseResult.Cancelled:
				dialog.SetMessage("STRIAP_PURCHASE_CANCELLED", string.Empty);
				PurchaseUnsuccessful();
				break;

			case EPurchaseResult.Failed:
				dialog.SetMessage("STRIAP_PURCHASE_FAILED", message);
				PurchaseUnsuccessful();
				break;

			// On success the completed callback runs and a save is requested, but the current
			// action is kept so DoEndOfPurchaseFlow can still run its acknowledge callback.
			case EPurchaseResult.Succeeded:
				PTIAPItem item = PTIAPs.GetInstance().GetItem(productID);
				dialog.SetMessage("STRIAP_PURCHASE_SUCCEEDED", item.GetProductTitle()); 
				PTAudio.GetInstance().PlayUIButtonSound(PTAudio.EUIButtonAudio.HardCurrencySpent);
				if (m_currentPostPurchaseAction != null)
				{
					m_currentPostPurchaseAction.ExecuteCompletedAction();
				}
				GameData.GetInstance().RequestSaveGame();

				break;
		}

		dialog.EnableButtonB("STR_OK");
	}
	
	private void PurchaseInProg()
	{
	}

	/// <summary>
	/// Refreshes store data and drops the current action, so neither of its callbacks runs for a
	/// cancelled or failed purchase.
	/// </summary>
	private void PurchaseUnsuccessful()
	{
		PTIAPs.GetInstance().RequestStoreData();
		m_currentPostPurchaseAction = null;
	}

	/// <summary>
	/// Runs a restore without dialogs. The automated flag stays set only if the restore actually
	/// started, so a failed start does not leave later manual calls silent.
	/// </summary>
	public void StartAutomaticRestorePurchases()
	{
		m_bRestoreIsAutomated = true;
		StartRestorePurchases();
		m_bRestoreIsAutomated = m_bRestoreInProgress;
	}

	/// <summary>
	/// Every failure path shows a dialog only for manual restores. On success the item count is
	/// reset, the restore is marked in progress and one Update frame is skipped before polling.
	/// </summary>
	public void StartRestorePurchases()
	{
		bool bShowDialogs = !m_bRestoreIsAutomated;

		if (PTInternet.IsConnected())
		{
			if (PTIAPs.GetInstance().CanPurchase())
			{
				if (PTIAPs.GetInstance().RestoreCompletedTransactions())
				{
					if (bShowDialogs)
					{
						m_Restoring.SetMessageStringID("STRIAP_CONTACTINGSTORE");
						m_Restoring.DisableButtonB(true);
						PTUIDialogManager.QueueDialog(m_Restoring, PTUIDialogManager.BackgroundMode.Blur); 
					}
					m_restoredItems = 0;
					m_bRestoreInProgress = true;
					m_bWaitOneFrame = true;
				}
				else
				{
					if (bShowDialogs)
					{
						PTUIDialogManager.QueueDialog(m_CouldntConnectToStore, PTUIDialogManager.BackgroundMode.Blur); 
					}
				}
			}
			else
			{
				if (bShowDialogs)
				{
					PTUIDialogManager.QueueDialog(m_CouldntConnectToStore, PTUIDialogManager.BackgroundMode.Blur); 
				}
			}				
		}
		else
		{
			if (bShowDialogs)
			{
				PTUIDialogManager.QueueDialog(m_NoInternet, PTUIDialogManager.BackgroundMode.Blur); 
			}
		}
	}

	void Update()
	{
		if (m_bRestoreInProgress)
		{
			if (m_bWaitOneFrame) //give the Complete callback chance to set 'restoring' to true
			{
				m_bWaitOneFrame = false;
				return;
			}

			bool bShowDialogs = !m_bRestoreIsAutomated;

			// The dialog is fetched only when dialogs are shown, so it is null in automated runs
			// and is touched only under bShowDialogs.
			if (PTIAPs.GetInstance().IsRestoring())
			{
				PTIAPs.ERestoreEvent restoreEvent = PTIAPs.ERestoreEvent.None;
				PTIAPItem purchase = null;
				if (PTIAPs.GetInstance().GetNextRestoreEvent(out restoreEvent, out purchase))
				{
					PTUIDefaultDialog dialog = bShowDialogs ? (PTUIDefaultDialog)m_Restoring.GetDialog() : null;
					switch (restoreEvent)
					{
						case PTIAPs.ERestoreEvent.ItemFailure:
							if (bShowDialogs)
							{
								PTUIDialogManager.QueueDialog(m_RestoreItemFail, PTUIDialogManager.BackgroundMode.Blur);
							}
							break;

						case PTIAPs.ERestoreEvent.ItemSuccess:
							CreateRestoreNotification(purchase.GetProductTitle());
							++m_restoredItems;
							break;

						case PTIAPs.ERestoreEvent.ProcessFailure:
							if (bShowDialogs)
							{
								m_Restoring.DisableButtonB(false);
								dialog.UpdateButtons();
								PTUIDialogManager.QueueDialog(m_RestoreProcessFail, PTUIDialogManager.BackgroundMode.Blur);
							}
							m_bRestoreInProgress = false;
							m_bRestoreIsAutomated = false;
							break;

						// Success does not end the run; that happens once the store stops
						// restoring. The "nothing to restore" notice appears only for manual runs
						// that restored zero items.
						case PTIAPs.ERestoreEvent.ProcessSuccess:
							if (m_restoredItems == 0 && (!m_bRestoreIsAutomated))
							{
								CreateRestoreNotification(GameText.Get("STRIAP_NOTHINGTORESTORE"));
							}
							if (bShowDialogs)
							{
								m_Restoring.SetMessageStringID("STRIAP_CONTACTINGSTORECOMPLETED");
								dialog.UpdateMessage();
								m_Restoring.DisableButtonB(false);
								dialog.UpdateButtons();
							}
							break;
					}
				}
			}
			else //PTIAPs.GetInstance().IsRestoring() false
			{
				// The run ends only once no notification is queued or active, so
				// IsRestorePurchasesInProgress stays true while restore notices are still showing.
				if (PTUINotificationManager.GetQueuedNotificationCount() == 0 
					&& !PTUINotificationManager.IsNotificationActive())
				{
					m_bRestoreInProgress = false;
					m_bRestoreIsAutomated = false;
				}
			}
		}
	}

	public bool IsRestorePurchasesInProgress()
	{
		return m_bRestoreInProgress;
	}

	private void CreateRestoreNotification(string productTitle)
	{
		// Queues a simple notification built from the localised restore success text and the given
		// string; the "nothing to restore" notice reuses this path with its own text.
		UINotificationSimple recentlyRestoredNotification = (UINotificationSimple)PTUINotificationManager.GetListedNotification("UISimpleNotification");
		UISimpleNotificationData recentlyRestorData = new UISimpleNotificationData(recentlyRestoredNotification, GameText.Get("STRIAP_RESTORESUCCEEDEDMESSAGE"), productTitle);
		PTUINotificationManager.QueueEntry(recentlyRestorData);
	}

	public void PushPostPurchaseAction(PurchaseFlowCompletedFunc purchaseFlowCompletedFunc, PurchaseFlowAcknowledgedFunc purchaseFlowAcknowledgedFunc)
	{
		PushPostPurchaseAction(new PostPurchaseAction(purchaseFlowCompletedFunc, purchaseFlowAcknowledgedFunc));
	}

	public void PushPostPurchaseAction(PostPurchaseAction postPurchaseAction)
	{
		m_postPurchaseActionStack.Push(postPurchaseAction);
		print("PPA Stack at: " + m_postPurchaseActionStack.Count);
	}

	public void PopPostPurchaseAction()
	{
		print("PPA Stack at: " + m_postPurchaseActionStack.Count);
		
		if (m_postPurchaseActionStack.Count > 0)
		{
			m_postPurchaseActionStack.Pop();
		}
	}
	
	public void ClearPostPurchaseActionStack()
	{
		m_postPurchaseActionStack.Clear();
	}

	/// <summary>
	/// The current action is cleared before its acknowledge callback runs, so the callback runs at
	/// most once even if it calls back into this method.
	/// </summary>
	public void DoEndOfPurchaseFlow()
	{
		if (m_currentPostPurchaseAction != null)
		{
			PostPurchaseAction postPurchaseAction = m_currentPostPurchaseAction;
			m_currentPostPurchaseAction = null;
			postPurchaseAction.ExecuteAcknowledgeAction();
		}
	}
}
