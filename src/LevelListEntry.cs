using UnityEngine;

/// <summary>
/// A mission in the dev missions list; pressing it plays that mission.
/// </summary>
public class LevelListEntry : MonoBehaviour
{
	[SerializeField] private PTTextMeshPro m_nameText;

	private LevelDef m_level;

	public void Init(LevelDef level)
	{
		m_level = level;
		m_nameText.text = GameText.Get(level.NameStringID);
	}

	public LevelDef GetLevel()
	{
		return m_level;
	}

	public void Pressed()
	{
		GameData gameData = GameData.GetInstance();
		for (int i = 0; i < gameData.GetNumLevels(); i++)
		{
			if (gameData.GetLevel(i) == m_level)
			{
				UIActions_Missions.GetInstance().SetCurrentMission(i);
			}
		}
		FrontEnd.GetInstance().ExitFE();
	}
}
