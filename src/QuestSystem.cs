using System;

/// <summary>
/// Counts the quest events the player has done, kept in the save.
/// </summary>
public class QuestSystem
{
	private int[] m_eventCounts = new int[Enum.GetValues(typeof(EQuestEvent)).Length];

	/// <summary>
	/// One more of the event; the item and target name what it was done with, when it matters.
	/// </summary>
	public void HandleQuestEvent(EQuestEvent questEvent, string item, string target)
	{
		m_eventCounts[(int)questEvent]++;
		GameData.GetInstance().RequestSaveGame();
	}

	public int GetEventCount(EQuestEvent questEvent)
	{
		return m_eventCounts[(int)questEvent];
	}

	public void Load(PTKeyValueStore kvs)
	{
		foreach (EQuestEvent questEvent in Enum.GetValues(typeof(EQuestEvent)))
		{
			m_eventCounts[(int)questEvent] = kvs.GetInt("Quests." + questEvent, 0);
		}
	}

	public void Save(PTKeyValueStore kvs)
	{
		foreach (EQuestEvent questEvent in Enum.GetValues(typeof(EQuestEvent)))
		{
			kvs.SetInt("Quests." + questEvent, m_eventCounts[(int)questEvent]);
		}
	}
}
