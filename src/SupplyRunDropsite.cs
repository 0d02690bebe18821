using UnityEngine;

/// <summary>
/// A place the salvage team can be dropped, by its id.
/// </summary>
public class SupplyRunDropsite : MonoBehaviour
{
	[SerializeField] private int m_id = 0;

	public int GetID()
	{
		return m_id;
	}
}
