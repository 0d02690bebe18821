using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen's navigation or action button.
/// </summary>
[RequireComponent(typeof(Button))]
public class UINavButton : MonoBehaviour
{
	public void SetInteractable(bool bInteractable)
	{
		GetComponent<Button>().interactable = bInteractable;
	}

	public bool IsInteractable()
	{
		return GetComponent<Button>().interactable;
	}
}
