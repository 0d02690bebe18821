/// <summary>
/// The graphics quality levels, lowest first.
/// </summary>
public enum EPerformanceLevel
{
	Low,
	Medium,
	High,
	Higher,
	Ultra,
}
