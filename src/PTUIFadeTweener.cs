using UnityEngine;
using UnityEngine.UI;

public class PTUIFadeTweener : PTBaseFromToValueTweener
{
	
	void OnEnable () {
		base.OnEnable ();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update ();
	}
	
	
	protected override void ApplyValue ()
	{
		foreach ( Transform a_transform in m_transformList )
		{
			CanvasRenderer a_renderer = a_transform.GetComponent<CanvasRenderer>();
			if (a_renderer != null)
			{
				// Caps alpha at the end value, so overshoot is not shown. Example: 0 to 1 with a
				// current value of 1.1 gives 1; 1 to 0.5 with 0.4 gives 0.5.
				if (m_fromValue < m_toValue )
				{
					a_renderer.SetAlpha(Mathf.Min (m_toValue,m_currentValue));
				}
				else
				{
					a_renderer.SetAlpha( Mathf.Max (m_toValue,m_currentValue));
				}
			}
		}
	}

	protected override void Reset()
	{
		base.Reset();
		
		foreach ( Transform a_transform in m_transformList )
		{
			CanvasRenderer a_renderer = a_transform.GetComponent<CanvasRenderer>();
			if (a_renderer != null)
			{
				// No cap here; the current value is written as is.
				a_renderer.SetAlpha( m_currentValue );
			}
		}
		
	}
	
}
