using UnityEngine;

/// <summary>
/// A dialog backdrop: fades its CanvasGroup in to its maximum alpha and out again over m_fadeTime
/// seconds of real time, and hides its object once a fade out ends. Brought up at zero alpha, it
/// stays up until faded out.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class PTUIDialogBoxBackground : MonoBehaviour
{
	[SerializeField] private float m_fadeTime = 0.25f;
	[SerializeField] private float m_maxAlpha = 1.0f;

	private float m_targetAlpha = 0.0f;
	private bool m_hideWhenFaded = false;

	private CanvasGroup Group
	{
		get { return GetComponent<CanvasGroup>(); }
	}

	public void FadeIn()
	{
		gameObject.SetActive(true);
		m_targetAlpha = m_maxAlpha;
		m_hideWhenFaded = false;
	}

	public void FadeOut()
	{
		m_targetAlpha = 0.0f;
		m_hideWhenFaded = true;
	}

	public void ZeroAlpha()
	{
		Group.alpha = 0.0f;
		m_hideWhenFaded = false;
	}

	public bool IsVisible()
	{
		return gameObject.activeSelf && (Group.alpha > 0.0f || m_targetAlpha > 0.0f);
	}

	public void SetMaxAlpha(float maxAlpha)
	{
		m_maxAlpha = maxAlpha;
		if (m_targetAlpha > 0.0f)
		{
			m_targetAlpha = maxAlpha;
		}
	}

	void Update()
	{
		CanvasGroup group = Group;
		group.alpha = Mathf.MoveTowards(group.alpha, m_targetAlpha, RealTime.deltaTime * m_maxAlpha / Mathf.Max(m_fadeTime, 0.001f));
		if (m_hideWhenFaded && group.alpha <= 0.0f)
		{
			m_hideWhenFaded = false;
			gameObject.SetActive(false);
		}
	}
}
