using UnityEngine;

/// <summary>
/// An extended tweener that fades the CanvasGroup on its object through its curve.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class PTAlphaTweener : PTTweenerWithCurve
{
	protected override void ApplyValue()
	{
		GetComponent<CanvasGroup>().alpha = GetTweenValue();
	}
}
