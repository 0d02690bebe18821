/// <summary>
/// How a PTUITweener eases one of its properties; None leaves the property alone.
/// </summary>
public enum PTUITweenType
{
	None,
	Linear,
	EaseIn,
	SmoothStep,
	BounceIn,
}
