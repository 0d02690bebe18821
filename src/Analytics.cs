/// <summary>
/// The game's analytics: PTAnalytics with its stats tracker.
/// </summary>
public class Analytics : PTAnalytics
{
	private AnalyticsStatsTracker m_statsTracker = new AnalyticsStatsTracker();

	public static Analytics GetCastedInstance()
	{
		return (Analytics)GetInstance();
	}

	public AnalyticsStatsTracker GetStatsTracker()
	{
		return m_statsTracker;
	}
}
