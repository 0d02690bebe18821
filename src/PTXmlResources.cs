/*
 * Builds, on the first read of Instance, one object per text asset in the XmlResources resource
 * folder, picking each one's class from the Type attribute of its root element, and keeps it under
 * that name for Find.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Loads the XML resources under Resources/XmlResources and deserialises each by its Type attribute.
/// </summary>
public class PTXmlResources
{
	private const string Folder = "XmlResources";

	private static PTXmlResources s_instance;

	private Dictionary<string, PTXmlResource> m_resources = new Dictionary<string, PTXmlResource>();

	public static PTXmlResources Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new PTXmlResources();
				s_instance.Load();
			}
			return s_instance;
		}
	}

	private void Load()
	{
		foreach (TextAsset asset in Resources.LoadAll<TextAsset>(Folder))
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(asset.text);
			string typeName = doc.DocumentElement.GetAttribute("Type");
			// The name must be a full type name in the assembly that holds PTXmlResource; a type
			// not found there, or not derived from PTXmlResource, is logged and its asset skipped.
			System.Type type = typeof(PTXmlResource).Assembly.GetType(typeName);
			if (type == null || !typeof(PTXmlResource).IsAssignableFrom(type))
			{
				Debug.LogError("PTXmlResources: " + asset.name + " has unknown Type '" + typeName + "'");
				continue;
			}
			// A later asset with the same Type replaces an earlier one.
			m_resources[typeName] = (PTXmlResource)new XmlSerializer(type).Deserialize(new StringReader(asset.text));
		}
	}

	/// <summary>
	/// The resource of that Type, or null.
	/// </summary>
	public PTXmlResource Find(string type)
	{
		PTXmlResource resource;
		m_resources.TryGetValue(type, out resource);
		return resource;
	}
}
