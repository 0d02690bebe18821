using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The effects a character can show, spawned by id at the character.
/// </summary>
public class CharacterEffects : MonoBehaviour
{
	[Serializable]
	public class Effect
	{
		public string ID = string.Empty;
		public GameObject Prefab;
	}

	public List<Effect> m_Effects = new List<Effect>();

	public GameObject Spawn(string effectID)
	{
		foreach (Effect effect in m_Effects)
		{
			if (effect.ID == effectID)
			{
				return Instantiate(effect.Prefab, transform.position, transform.rotation);
			}
		}
		return null;
	}
}
