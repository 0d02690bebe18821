using System.Collections.Generic;

/// <summary>
/// The currencies and items of one side of a transaction, for the analytics events.
/// </summary>
public class PTDeltaDNAProducts
{
	private List<string> m_entries = new List<string>();

	public void AddVirtualCurrency(string name, int amount)
	{
		m_entries.Add(name + " x" + amount);
	}

	public void AddItem(string name, int amount)
	{
		m_entries.Add(name + " x" + amount);
	}

	public override string ToString()
	{
		return "[" + string.Join(", ", m_entries.ToArray()) + "]";
	}
}
