using UnityEngine;

/// <summary>
/// Sets its text from a string id of the string table.
/// </summary>
public class PTTextStringID : MonoBehaviour
{
	public string StringID = string.Empty;

	void OnEnable()
	{
		RefreshTextFromStringID();
	}

	public void RefreshTextFromStringID()
	{
		GetComponent<PTTextMeshPro>().text = GameText.Get(StringID);
	}
}
