/// <summary>
/// What the player did that quests count.
/// </summary>
public enum EQuestEvent
{
	PeriodicChallenge,
}
