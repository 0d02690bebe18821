/*
 * Slides a notification vertically over its life, using the base timer and duration; the resting
 * position is captured on the first LateUpdate.
 */
using UnityEngine;

public class UINotification : PTUINotification
{
	private const float k_animDuration = 0.35f;
	private const float k_scrollYOffset = 300f;

	private RectTransform m_rectTransform;
	private Vector3 m_anchoredPos;

	private void Awake()
	{
	}

	
	public void LateUpdate()
	{
		if (m_rectTransform == null)
		{
			m_rectTransform = GetComponent<RectTransform>();
			m_anchoredPos = m_rectTransform.anchoredPosition;
		}

		if (m_rectTransform != null)
		{
			float alpha = 1.0f;
			// With a duration of 3, timer 0.1 gives alpha 0.1/0.35 ≈ 0.29, timer 2.9 gives
			// (3−2.9)/0.35 ≈ 0.29, and any timer from 0.35 to 2.65 keeps alpha at 1.
			if (m_timer < k_animDuration)
			{
				alpha = m_timer / k_animDuration;
			}
			if (m_timer > (m_duration - k_animDuration))
			{
				alpha = (m_duration - m_timer) / k_animDuration;
			}

			Vector3 anchorPos = m_anchoredPos;
			anchorPos.y = anchorPos.y + ((1 - PTMath.EaseIn(alpha)) * k_scrollYOffset);
			m_rectTransform.anchoredPosition = anchorPos;
		}
	}
}
