using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The named items, from the "ItemDatabase" XML resource.
/// </summary>
public class ItemDatabase : PTXmlResource
{
	public List<ItemDatabaseItem> Items = new List<ItemDatabaseItem>();

	[XmlAttribute("Type")]
	public string Type
	{
		get { return "ItemDatabase"; }
		set { }
	}

	/// <summary>
	/// Null when there is no item with that name.
	/// </summary>
	public ItemDatabaseItem FindItem(string name)
	{
		return Items.Find(item => item.m_name == name);
	}
}
