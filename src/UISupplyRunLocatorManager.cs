using System;
using UnityEngine;

/// <summary>
/// The supply-run map and its dropsite markers.
/// </summary>
public class UISupplyRunLocatorManager : MonoBehaviour
{
	public GameObject[] GetLocators()
	{
		return Array.ConvertAll(GetComponentsInChildren<UISupplyRunLocator>(true), locator => locator.gameObject);
	}
}
