// Stand-in for the ad network's offerwall: there is none, unless a test's own call provides one, and
// it credits nothing.
public static class PTAdvertisingOfferwall
{
	static bool s_availableForTest;

	/// <summary>The game's handler for hard currency credited by the wall.</summary>
	public static System.Action<int> OnCredited;

	public static void SetAvailableForTest(bool available) { s_availableForTest = available; }

	public static bool IsOfferwallAvailable() { return s_availableForTest; }

	public static void DisplayOfferwall() { }
}
