using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Build settings, read once from the "PTSettings" XML resource.
/// </summary>
public class PTSettings
{
	public string ReleaseVersion = "0.0.0.0";

	private static PTSettings s_instance;

	public static PTSettings GetInstance()
	{
		if (s_instance == null)
		{
			TextAsset asset = Resources.Load<TextAsset>("PTSettings");
			s_instance = (asset == null) ? new PTSettings() : (PTSettings)new XmlSerializer(typeof(PTSettings)).Deserialize(new StringReader(asset.text));
		}
		return s_instance;
	}
}
