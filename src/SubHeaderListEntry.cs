using UnityEngine;

/// <summary>
/// A heading between the categories of an item list.
/// </summary>
public class SubHeaderListEntry : MonoBehaviour
{
	[SerializeField] private PTTextMeshPro m_titleText;

	public void SetTitle(string strID)
	{
		m_titleText.text = GameText.Get(strID);
	}
}
