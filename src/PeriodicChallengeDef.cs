using System.Collections.Generic;

/// <summary>
/// What a periodic challenge is: its texts, who may enter it (level and total gear score ranges)
/// and what retries cost (hard currency by paid retry, and how many retries an advert may pay).
/// </summary>
public class PeriodicChallengeDef
{
	public string ChallengeName = string.Empty;
	public string ChallengeDesc = string.Empty;
	public string ChallengeInfo = string.Empty;
	public string SpecialType = string.Empty;
	public int MinLevel = 1;
	public int MaxLevel = GameDataLevelling.GetPlayerLevelCap();
	public int MinGearRating = 0;
	public int MaxGearRating = int.MaxValue;
	public List<int> RetryCosts = new List<int>();
	public int RetryAttemptsWithAdvert = 0;
}
