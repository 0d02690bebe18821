using UnityEngine;

public class ChartboostConfig
{
	private static ChartboostConfig mInstance;

	public static ChartboostConfig Instance
	{
		get
		{
			if (mInstance == null) {
				mInstance = new ChartboostConfig();
			}
			return mInstance;
		}
	}
	/// <summary>
	/// The same bridge class as AppLovinConfig, fetched separately here through getInstance.
	/// </summary>
	static readonly string AndroidBridge = "com.supersonic.unity.androidbridge.AndroidBridge";
	/// <summary>
	/// Static and set only in the constructor. Read Instance before calling setAppId or
	/// setAppSignature, and only on Android, where AndroidJavaClass works.
	/// </summary>
	static AndroidJavaObject _androidBridge = null;


	/// <summary>
	/// Use this method to set the App ID for your Chartboost application
	/// </summary>
	/// <param name="appId">Set your Chartboost App ID from your account</param>
	public void setAppId(string appId) {
		_androidBridge.Call ("setChartboostAppId", appId);
	}

	/// <summary>
	/// Use this method to set the App Signature for your Chartboost application
	/// </summary>
	/// <param name="appSignature">Set your Chartboost App Signature from your account</param>
	public void setAppSignature(string appSignature) {
		_androidBridge.Call ("setChartboostAppSignature", appSignature);
	}

	/// <summary>
	/// Constructor to fetch the Android bridge instance
	/// </summary>
	public ChartboostConfig () {
		using(AndroidJavaClass androidBridge = (new AndroidJavaClass(AndroidBridge))){
			_androidBridge = androidBridge.CallStatic<AndroidJavaObject> ("getInstance");
		}
	}
}
