/*
 * Base tutorial that holds the state its stages share: the target attackable object, a threat
 * indicator and a snapshot of game features. It reports start, completion and abort to analytics,
 * each after the base PTTutorial handling.
 */
using UnityEngine;

using HutongGames.PlayMaker;



public class FB_BaseTutorial : PTTutorial
{
	public AttackableObject		AttackableObject;
	public HUDThreatIndicator	ThreatIndicator;
	/// <summary>
	/// Filled by DisableWeaponAndShieldInput and read back by RestoreWeaponAndShieldInput.
	/// </summary>
	public GameFeaturesData		GameFeaturesAvailableBeforeTutorial;


	//
	// Call this function to show tutorial
	//
	public override void Show()
	{		
		base.Show();
		// Analytics
		Analytics.GetCastedInstance().GetStatsTracker().OnTutorialStarted();
		Analytics.GetCastedInstance().RecordEvent_TutorialStarted(gameObject.name);
	}
	// Call when tutorial completed
	public override void OnCompleted()
	{
		base.OnCompleted();
		Analytics analytics = Analytics.GetCastedInstance();
		analytics.GetStatsTracker().OnTutorialCompleted();
		analytics.RecordEvent_Tutorial(gameObject.name);
	}
	public override void OnAbort()
	{
		base.OnAbort ();

		// Analytics
		Analytics analytics = Analytics.GetCastedInstance();
		analytics.RecordEvent_TutorialAborted(gameObject.name, string.Empty);

	}
}
