using UnityEngine;




/* Allows a tweener to group a bunch of serialized parameters and to give a main modulating
 * curve, allowing designers to customise tweening behaviour by editing the public values and 
 * curve in the inspector.
 * 
 * Getting a raw value lets you further modulate with a custom blend function, if need be.
 * Getting a tween value modulates the value with the designer-defined curve.
 */


public abstract class PTTweenerWithCurve : PTTweenerExtended
{
	[SerializeField]
	private AnimationCurve m_animCurve = AnimationCurve.Linear(0, 0, 1, 1);
	
	
	/// <summary>
	/// This hides the base GetTweenValue rather than overriding it, so calls made through a
	/// PTTweenerExtended reference skip the curve.
	/// </summary>
	public float GetTweenValue()
	{
		float raw = m_synchedWithOther ? syncWith.GetRawValue() : m_fValue;
		return m_animCurve.Evaluate(raw);
	}
}
