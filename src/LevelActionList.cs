using System;
using System.Collections.Generic;

/// <summary>
/// The steps of a sequence, in order.
/// </summary>
[Serializable]
public class LevelActionList
{
	public List<LevelAction> m_Actions = new List<LevelAction>();

	public List<LevelAction> GetLevelActions()
	{
		return m_Actions;
	}
}
