/*
 * Development screen that lists every enabled level and links to the DevMenu and Equipment
 * screens. BeginEnter switches to the "Default" camera. Each Enter rebuilds the list: it destroys
 * the previous clones, hides the template, and clones the template under the same parent once per
 * enabled level. It then initializes each clone with its level and shows it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScreen_DevMissions : UIScreen
{
	// Dynamic level list
	public LevelListEntry m_LevelListEntryTemplate = null;
	/// <summary>
	/// Holds only the clones made by InitLevelList, never the template. It is emptied and refilled
	/// on every Enter.
	/// </summary>
	private List<LevelListEntry> m_LevelEntries = new List<LevelListEntry>();
 	
 	public override void BeginEnter()
    {
      	FrontEnd.GetInstance ().ChangeCamera ("Default", false);        
    }

    public override void Enter()
    {
		InitLevelList();
    }


    public void DevMenuButtonPressed()
    {
        PTUIScreenManager.ActivateScreen("DevMenu", PTUIScreenActivate.Normal, false, false);
    }

    public void EquipmentButtonPressed()
    {
        PTUIScreenManager.ActivateScreen("Equipment", PTUIScreenActivate.Normal, false, false);
    }

	private void InitLevelList()
	{
		GameData	gameData = GameData.GetInstance();
		int			numLevels = gameData.GetNumLevels();

		// Destroying the previous clones keeps re-entering the screen from duplicating rows.
		foreach (LevelListEntry entry in m_LevelEntries)
			Destroy(entry.gameObject);
		m_LevelEntries.Clear();

        // The template stays hidden so only clones appear. Clones copy this inactive state and are
        // switched on in the second loop.
        m_LevelListEntryTemplate.gameObject.SetActive(false);
        List<int> visibleLevelIdxs = new List<int>();

        for (int i = 0; i < numLevels; ++i)
		{
			if (gameData.GetLevel(i).GetEnabled() == true)
			{
				GameObject newLevelEntryGO = GameObject.Instantiate(m_LevelListEntryTemplate.gameObject);
				newLevelEntryGO.transform.SetParent(m_LevelListEntryTemplate.transform.parent);
				newLevelEntryGO.transform.localScale = m_LevelListEntryTemplate.transform.localScale;
				newLevelEntryGO.transform.localPosition = Vector3.zero;
				
				m_LevelEntries.Add(newLevelEntryGO.GetComponent<LevelListEntry>());
                // Maps list position to level index. For example, if levels 0 and 2 are enabled,
                // entry 0 gets level 0 and entry 1 gets level 2.
                visibleLevelIdxs.Add(i);
            }
        }

		for (int i = 0; i < visibleLevelIdxs.Count; ++i )
		{
			m_LevelEntries[i].Init(gameData.GetLevel(visibleLevelIdxs[i]));
            
			m_LevelEntries[i].gameObject.SetActive(true);
        }

	}

	public void DialogTestButtonPressed()
	{
	}
}
