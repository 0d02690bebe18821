/*
 * Serializable condition settings: a trigger point and screen name, plus an array of typed
 * triggers that each carry their value as text.
 */
using System;
using UnityEngine;

[Serializable]
public class ConditionsData
{
	public bool AsAbove;
	public bool AsBelow;
	public PTUIInterventionTriggerPoint When;
	public InterventionTrigger[] Triggers;
	/// <summary>
	/// Starts empty rather than null.
	/// </summary>
	public string Screen = string.Empty;
	public string AnyOrAll = "All";
}

public enum InterventionTriggerType
{
	CrateCount,
	Time,
	GoldCount,
	CoinCount,
	CanGoNextMap,
	RouletteTimer
}

[Serializable]
public class InterventionTrigger
{
	public InterventionTriggerType TriggerType;
	public string Data;
}
