using UnityEngine;

/// <summary>
/// The map marker of a dropsite (same id), with its title.
/// </summary>
public class UISupplyRunLocator : MonoBehaviour
{
	[SerializeField] private int m_id = 0;
	[SerializeField] private PTTextMeshPro m_titleText;

	public int GetID()
	{
		return m_id;
	}

	public PTTextMeshPro GetTitleText()
	{
		return m_titleText;
	}
}
