/*
 * Serializable list of daily rewards addressed by a 1-based day index. The past, today and future
 * queries share one helper that walks the list from a start day and wraps around its end, so days
 * beyond the list length cycle back to the first entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PTDailyRewardsList
{
	[Serializable]
	public class DailyRewardInfo
	{
		public string RewardID = string.Empty;
		
		public bool IsSpecial = false;
		public string VIPRewardID = string.Empty;
	}

	private enum RewardsQueryTypes
	{
		Past,
		Current,
		Future,
	}

	public List<DailyRewardInfo> RewardsList = new List<DailyRewardInfo>();

	public PTDailyRewardsList() { }
	public PTDailyRewardsList( List<DailyRewardInfo> rewardsList )
	{
		RewardsList = rewardsList;
	}


	//* Public Functions */
	public List<DailyRewardInfo> GetPastRewards( int numberToGet, int todaysIndex )
	{
		return GetRewardsFromList( todaysIndex, numberToGet, RewardsQueryTypes.Past );
	}
	
	public DailyRewardInfo GetTodaysReward( int todaysIndex )
	{
		List<DailyRewardInfo> retList = GetRewardsFromList( todaysIndex, 1, RewardsQueryTypes.Current );
		// Exactly one entry is required because the helper returns an empty list on invalid input.
		if( retList != null && retList.Count == 1 )
			return retList[0];
		
		return null;
	}
	
	public List<DailyRewardInfo> GetFutureRewards( int numberToGet, int todaysIndex )
	{
		return GetRewardsFromList( todaysIndex, numberToGet, RewardsQueryTypes.Future );
	}

	public string GetTodaysVIPReward( int todaysIndex )
	{
		List<DailyRewardInfo> retList = GetRewardsFromList( todaysIndex, 1, RewardsQueryTypes.Current);
		if( retList != null && retList.Count == 1 )
			return retList[0].VIPRewardID;
		
		return string.Empty;
	}
	

	/* Internal */
	List<DailyRewardInfo> GetRewardsFromList( int todaysIndex, int numberToGet, RewardsQueryTypes queryType )
	{
		List<DailyRewardInfo> retList = new List<DailyRewardInfo>();
		// The day index is 1-based, so 0 or below, an empty list or a non-positive count all give
		// an empty list rather than null.
		if( todaysIndex <= 0 ) return retList;
		if( RewardsList == null || RewardsList.Count == 0 ) return retList;
		if( numberToGet <= 0 ) return retList;
		
		int currentIndex = 1;
		
		switch( queryType )
		{
			case RewardsQueryTypes.Past:
				// Past starts numberToGet days before today and stops just before it, oldest
				// first.
				currentIndex = todaysIndex - numberToGet;
				break;
				
			case RewardsQueryTypes.Current:
				currentIndex = todaysIndex;
				break;
				
			case RewardsQueryTypes.Future:
				currentIndex = todaysIndex + 1;
				break;
		}
		
		currentIndex -= 1; // lists start at 0;
		for( int i = 0; i < numberToGet; ++ i )
		{
            // Mathf.Repeat wraps both ways: with 7 rewards, today 2 and 3 past days, the start is
            // -2, giving indices 5, 6 and 0, that is days 6, 7 and 1.
            int index = (int) Mathf.Repeat( currentIndex + i, RewardsList.Count );
            retList.Add( RewardsList[ index ] );
        }
		
		return ( retList.Count > 0 ) ? retList : null;
	}
}
