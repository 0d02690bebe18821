/*
 * Drives a UI element's CanvasGroup alpha, scale and position from the tween's progress value,
 * with each property easing by its own PTUITweenType or left untouched when None. InternalUpdate
 * records the resting position and scale once, and ApplyValue then offsets and scales relative to
 * them.
 */
using UnityEngine;





public class PTUITweener : PTTweener
{
	public PTUITweenType		AlphaTween;
	public PTUITweenType		PosTween;
	public PTUITweenType		ScaleTween;

	public Vector2 PosFromOffset = Vector2.zero;
	public float ScaleFrom = 0.5f;

	private bool m_bInitialized;
	
	private Vector3 m_vOriginalPos = Vector3.zero;
	private Vector3 m_vOriginalScale = Vector3.one;
	private RectTransform m_rectTransform = null;
	
	/// <summary>
	/// Captures the resting position and scale once, before the first step, so later steps scale
	/// and offset from these values instead of compounding on tweened ones.
	/// </summary>
	protected override void InternalUpdate(float fTimeStep)
	{
		if (!m_bInitialized)
		{
			m_rectTransform = GetComponent<RectTransform>();
			if (m_rectTransform != null)
			{
				m_vOriginalPos = m_rectTransform.anchoredPosition;
			}
			else
			{
				m_vOriginalPos = transform.localPosition;
			}
			
			m_vOriginalScale = transform.localScale;
			m_bInitialized = true;
		}
		
		base.InternalUpdate(fTimeStep);
	}
	
	
	
	public override void ApplyValue()
	{
		if (AlphaTween != PTUITweenType.None)
		{
			CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
			if (canvasGroup != null)
			{
				canvasGroup.alpha = GetTweenValue(AlphaTween);
			}
		}

		
		if (ScaleTween != PTUITweenType.None)
		{
			// Value 1 restores the original scale; with ScaleFrom 0.5 and a value of 0.5, s is
			// 0.75. Z is never scaled.
			float s = PTMath.LerpUnclamped(ScaleFrom, 1, GetTweenValue(ScaleTween));
			
			Vector3 scale = m_vOriginalScale;
			scale.x = scale.x*s;
			scale.y = scale.y*s;
			transform.localScale = scale;
		}
		
		if (PosTween != PTUITweenType.None)
		{
			Vector3 from = m_vOriginalPos;
			Vector3 to = from;
			to.x += PosFromOffset.x;
			to.y += PosFromOffset.y;
			
			float t = GetTweenValue(PosTween);
			// Value 0 places the element at the original position plus PosFromOffset, and value 1
			// at the original position.
			Vector3 pos = (1-t)*to + t*from;
			
			if (m_rectTransform != null)
			{
				m_rectTransform.anchoredPosition = pos;
			}
			else
			{
				transform.localPosition = pos;
			}
		}
	}
	
	
	
	public float GetTweenValue(PTUITweenType eType)
	{
		switch (eType)
		{
		case PTUITweenType.EaseIn:		return PTMath.EaseIn(m_fValue);
		case PTUITweenType.SmoothStep:	return Mathf.SmoothStep(0, 1, m_fValue);
		case PTUITweenType.BounceIn:	return PTMath.BounceIn(m_fValue);
		}
		// None, and any type not listed above, gives the raw progress.
		return m_fValue;
	}
}
