using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Every unlock, from the "UnlockDefs" XML resource; which ones are unlocked is kept in the save.
/// </summary>
public class UnlockDefs : PTXmlResource
{
	public List<UnlockDef> Unlocks = new List<UnlockDef>();

	[XmlAttribute("Type")]
	public string Type
	{
		get { return "UnlockDefs"; }
		set { }
	}

	/// <summary>
	/// Null when there is no unlock with that id.
	/// </summary>
	public UnlockDef GetUnlockDef(string id)
	{
		return Unlocks.Find(unlock => unlock.ID == id);
	}

	/// <summary>
	/// True when every unlock of the category is unlocked.
	/// </summary>
	public bool IsAllItemsUnlocked(string category)
	{
		return Unlocks.TrueForAll(unlock => unlock.Category != category || unlock.Unlocked);
	}

	public void UnlockAll()
	{
		foreach (UnlockDef unlock in Unlocks)
		{
			unlock.MarkAsUnlocked();
		}
	}

	public void Load(PTKeyValueStore kvs)
	{
		foreach (UnlockDef unlock in Unlocks)
		{
			unlock.Unlocked = kvs.GetBool("Unlock." + unlock.ID, false);
		}
	}

	public void Save(PTKeyValueStore kvs)
	{
		foreach (UnlockDef unlock in Unlocks)
		{
			kvs.SetBool("Unlock." + unlock.ID, unlock.Unlocked);
		}
	}
}
