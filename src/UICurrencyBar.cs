using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The currency bar shared by the screens that use it.
/// </summary>
public class UICurrencyBar : MonoBehaviour
{
	private static UICurrencyBar s_instance;

	[SerializeField] private Button[] m_buttons;

	public static UICurrencyBar GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetButtonsEnabled(bool enabled)
	{
		foreach (Button button in m_buttons)
		{
			button.interactable = enabled;
		}
	}
}
