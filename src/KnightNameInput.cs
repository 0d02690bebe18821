using UnityEngine;

/// <summary>
/// The name entry field: a finished entry becomes the knight's name.
/// </summary>
public class KnightNameInput : MonoBehaviour
{
	public void OnEndEdit(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			GameData.GetInstance().GetPlayerData().SetKnightName(name);
		}
	}
}
