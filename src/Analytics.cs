/*
 * Records the game's analytics events on top of PTAnalytics. Each public RecordEvent_ method fills
 * a parameter dictionary under fixed keys and passes it, with an event name, to the inherited
 * RecordEvent. Purchase and tutorial events share private builders that differ only in the event
 * name. The ad video events also set the stats tracker's finished flag: false when a video starts
 * and true when it ends, whatever bFinished says. GetCastedInstance casts the base singleton, so
 * that instance must be an Analytics or the cast throws.
 */
using System.Collections.Generic;

/// <summary>
/// The game's analytics: PTAnalytics with its stats tracker and the game's events.
/// </summary>
public class Analytics : PTAnalytics
{
	public enum EOfferwallType
	{
		View,
		Reward,
	}

	private AnalyticsStatsTracker m_statsTracker = new AnalyticsStatsTracker();

	/// <summary>
	/// The ID of the mission the player chose.
	/// </summary>
	public static string GetCurrentMissionName()
	{
		// The current mission's value is used as the key into GameData's levels, and the level's
		// ID is returned.
		return GameData.GetInstance().GetLevel(UIActions_Missions.GetInstance().GetCurrentMission()).ID;
	}

	public static Analytics GetCastedInstance()
	{
		return (Analytics)GetInstance();
	}

	public AnalyticsStatsTracker GetStatsTracker()
	{
		return m_statsTracker;
	}

	public void RecordEvent_PurchaseStarted(PTIAPItem item, PTIAPs.ERestoringState restoreState)
	{
		RecordPurchaseEvent("purchaseStarted", item, restoreState);
	}

	public void RecordEvent_PurchaseEnded(PTIAPItem item, PTIAPs.ERestoringState restoreState)
	{
		RecordPurchaseEvent("purchaseEnded", item, restoreState);
	}

	private void RecordPurchaseEvent(string eventName, PTIAPItem item, PTIAPs.ERestoringState restoreState)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// A null item is still recorded, with an empty product id.
		parameters["productID"] = (item != null) ? item.StoreConnectID : string.Empty;
		// The restore state is stored as the enum value itself, not as a string.
		parameters["restoring"] = restoreState;
		RecordEvent(eventName, parameters);
	}

	public void RecordEvent_Transaction(PTDeltaDNATransaction transaction)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["transactionName"] = transaction.Name;
		parameters["transactionType"] = transaction.Type;
		parameters["productsReceived"] = transaction.Received;
		parameters["productsSpent"] = transaction.Spent;
		RecordEvent("transaction", parameters);
	}

	public void RecordEvent_TutorialStarted(string tutorialName)
	{
		// Started and completed events pass a null reason, so they carry only the tutorial name.
		RecordTutorialEvent("tutorialStarted", tutorialName, null);
	}

	public void RecordEvent_Tutorial(string tutorialName)
	{
		// Despite its name, this records the completed event.
		RecordTutorialEvent("tutorialCompleted", tutorialName, null);
	}

	public void RecordEvent_TutorialAborted(string tutorialName, string reason)
	{
		RecordTutorialEvent("tutorialAborted", tutorialName, reason);
	}

	private void RecordTutorialEvent(string eventName, string tutorialName, string reason)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["tutorialName"] = tutorialName;
		// The reason key is added only when a reason is given, which only the aborted event does.
		if (reason != null)
		{
			parameters["reason"] = reason;
		}
		RecordEvent(eventName, parameters);
	}

	public void RecordEvent_AdVideoStarted(string placement, string extra)
	{
		m_statsTracker.SetVideoAdvertFinished(false);
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["placement"] = placement;
		RecordEvent("adVideoStarted", parameters);
	}

	public void RecordEvent_AdVideoFinished(string placement, bool bFinished, string extra)
	{
		m_statsTracker.SetVideoAdvertFinished(true);
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["placement"] = placement;
		parameters["finished"] = bFinished;
		RecordEvent("adVideoFinished", parameters);
	}

	public void RecordEvent_NameUpdated(string knightName)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["knightName"] = knightName;
		RecordEvent("nameUpdated", parameters);
	}

	public void RecordEvent_OfferwallState(EOfferwallType type, string placement, int reward, int visits, int successes)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The offerwall type goes in as the enum value, beside the numeric counts.
		parameters["offerwallType"] = type;
		parameters["placement"] = placement;
		parameters["reward"] = reward;
		parameters["visits"] = visits;
		parameters["successes"] = successes;
		RecordEvent("offerwall", parameters);
	}
}
