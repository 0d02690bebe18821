/*
 * Keeps the game's core tuning values, loaded from XML, behind one static accessor. Init looks up
 * the resource named "CoreValues" in the shared PTXmlResources instance and caches it. Get then
 * hands back that cached object. Get returns null until Init has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class CoreValues : PTXmlResource
{
	/// <summary>
	/// Single shared cache, written only by Init and read by Get.
	/// </summary>
	private static CoreValues s_data;

	public int ChapMin;

	public int ChapMultStars;

	public int ChapMultPatrols;

	public float ScrapS;

	public float ScrapH;

	public Curr FBR;

	public int[] FacilityGL;

	public float FacilityTestPerc;

	public int[] PUC;

	public List<CS> CrSlots;

	public CBV CrBase;

	public List<CraftingRecipe> CrRe;

	public int ConsecutiveMissionFails_Limit;

	public int TimeWindowMissionFails_TimeInMinutes;

	public int TimeWindowMissionFails_Limit;

	public SI StrInt;

	public LootParams Loot;

	public CNS Consumables;

	public int EnemyLevelOffset;

	public List<int> SupplyRunCosts;

	public List<int> SupplyRunChances;

	public int SupplyRunInterval;

	public int SupplyRunFreeRewardIndex;

	public int VIPCM;

	public List<VIPBen> VIPBens;

	public Patrols Patrols;

	public Tutorials Tutorials;

	public InventoryLimits InventoryLimits;

	public float[] ScrappingRates;

	public List<int> DailyChallengeReplayRates;

	public List<float> DailyChallengeBonusHealthPercentage;

	public List<float> DailyChallengeBonusTimeDiffPercentage;

	public List<float> DailyChallengeTimeBonusPercentage;

	public float[] OfferPanelWeights;

	public ReviewGame ReviewGame;

	public float[] MeleeSequenceFailVals;

	public int FacebookIncentiveHardCurrency;

	public SocialValues SocialValues;

	public FailureTips FailureTips;

	public AnalyticsCV Analytics;

	public NotificationSnds NotificationSounds;

	/// <summary>
	/// The getter always yields "CoreValues" and the setter discards input, so reading XML cannot
	/// change this value.
	/// </summary>
	[XmlAttribute("Type")]
	public string Type
	{
		get
		{
			return "CoreValues";
		}
		set
		{
		}
	}

	public static CoreValues Get()
	{
		return s_data;
	}

	/// <summary>
	/// Calling this again replaces the cache. If Find returns an object of another type, the cast
	/// throws InvalidCastException.
	/// </summary>
	public static void Init()
	{
		s_data = (CoreValues)PTXmlResources.Instance.Find("CoreValues");
	}
}
