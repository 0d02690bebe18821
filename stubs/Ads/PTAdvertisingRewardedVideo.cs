// Stand-in for the ad network's rewarded video: there is no video, unless a test's own call provides
// one; then showing it calls the finished delegate (reward allowed) and then the closed one.
public static class PTAdvertisingRewardedVideo
{
	public delegate void VideoAdvertFinishedDelegate(bool isAllowReward);
	public delegate void VideoAdvertClosedDelegate();

	static bool s_availableForTest;
	static VideoAdvertFinishedDelegate s_onFinished;
	static VideoAdvertClosedDelegate s_onClosed;

	/// <summary>A test's own call: one video is ready to show.</summary>
	public static void SetAvailableForTest(bool available) { s_availableForTest = available; }

	public static bool IsVideoAdvertAvailable(string placement) { return s_availableForTest; }

	public static void SetVideoAdvertFinishedDelegate(VideoAdvertFinishedDelegate onFinished) { s_onFinished = onFinished; }
	public static void SetVideoAdvertClosedDelegate(VideoAdvertClosedDelegate onClosed) { s_onClosed = onClosed; }

	public static void DisplayVideoAdvert(string placement)
	{
		if (!s_availableForTest)
			return;
		s_availableForTest = false;
		if (s_onFinished != null)
			s_onFinished(true);
		if (s_onClosed != null)
			s_onClosed();
	}
}
