// Stand-in for the ad network's offerwall: there is none, unless a test's own call provides one; a
// display is recorded. Credits earned on the wall reach OnCredited only through a test's own call.
public static class PTAdvertisingOfferwall
{
	static bool s_availableForTest;

	/// <summary>The game's handler for hard currency credited by the wall.</summary>
	public static System.Action<int> OnCredited;

	public static void CreditForTest(int amount)
	{
		if (OnCredited != null)
			OnCredited(amount);
	}

	public static int DisplayCount { get; private set; }

	public static void SetAvailableForTest(bool available) { s_availableForTest = available; }

	public static bool IsOfferwallAvailable() { return s_availableForTest; }

	public static void DisplayOfferwall() { DisplayCount++; }
}
