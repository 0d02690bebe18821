using UnityEngine;

/// <summary>
/// A button that shows an advert or the offerwall.
/// </summary>
public class UIAdButton : MonoBehaviour
{
	[SerializeField] private PTTextMeshPro m_label;

	public void SetText(string text)
	{
		m_label.text = text;
	}
}
