// Stand-in for Prime31's Etcetera plugin for Android (EtceteraAndroid): no device is driven; every
// call is recorded in Calls as "method(args)".
using System.Collections.Generic;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static readonly List<string> Calls = new List<string>();

		public static void enableImmersiveMode(bool shouldEnable)
		{
			Calls.Add("enableImmersiveMode(" + shouldEnable + ")");
		}

		public static void openReviewPageInPlayStore(bool useAmazonAppStore)
		{
			Calls.Add("openReviewPageInPlayStore(" + useAmazonAppStore + ")");
		}
	}
}
