using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The interventions, in priority order, from the "PTUIIInterventionData" XML resource.
/// </summary>
public class PTUIIInterventionData : PTXmlResource
{
	public List<PTUIIIntervention> Interventions = new List<PTUIIIntervention>();

	[XmlAttribute("Type")]
	public string Type
	{
		get { return "PTUIIInterventionData"; }
		set { }
	}

	public int GetInterventionCount()
	{
		return Interventions.Count;
	}

	public PTUIIIntervention GetIntervention(int index)
	{
		return Interventions[index];
	}

	/// <summary>
	/// Every intervention can trigger again.
	/// </summary>
	public void Reset()
	{
		foreach (PTUIIIntervention intervention in Interventions)
		{
			intervention.ResetCompleted();
		}
	}
}
