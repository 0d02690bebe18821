using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The missions, in order, from the "LevelDefs" XML resource.
/// </summary>
public class LevelDefs : PTXmlResource
{
	public List<LevelDef> Levels = new List<LevelDef>();

	[XmlAttribute("Type")]
	public string Type
	{
		get { return "LevelDefs"; }
		set { }
	}
}
