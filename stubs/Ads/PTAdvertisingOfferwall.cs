// Stand-in for the ad network's offerwall: there is none, unless a test's own call provides one; a
// display is recorded.
public static class PTAdvertisingOfferwall
{
	static bool s_availableForTest;

	public static int DisplayCount { get; private set; }

	public static void SetAvailableForTest(bool available) { s_availableForTest = available; }

	public static bool IsOfferwallAvailable() { return s_availableForTest; }

	public static void DisplayOfferwall() { DisplayCount++; }
}
