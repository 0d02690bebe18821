using System.Xml.Serialization;

/// <summary>
/// The daily rewards schedule, from the "DailyRewardsDef" XML resource. A reward id is
/// "Currency:Amount", e.g. "Soft:500".
/// </summary>
public class DailyRewardsDef : PTXmlResource
{
	public PTDailyRewardsList Rewards = new PTDailyRewardsList();

	[XmlAttribute("Type")]
	public string Type
	{
		get { return "DailyRewardsDef"; }
		set { }
	}
}
