using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button on a screen.
/// </summary>
[RequireComponent(typeof(Button))]
public class PTUIScreenButton : MonoBehaviour
{
	public void SetInteractable(bool bInteractable)
	{
		GetComponent<Button>().interactable = bInteractable;
	}
}
