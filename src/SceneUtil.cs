using UnityEngine;

/// <summary>
/// Scene searches.
/// </summary>
public static class SceneUtil
{
	/// <summary>
	/// The first object of that name below root (active or not), depth first, or null.
	/// </summary>
	public static GameObject FindChildGameObjectRecursive(GameObject root, string name)
	{
		foreach (Transform child in root.transform)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
			GameObject found = FindChildGameObjectRecursive(child.gameObject, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
