using UnityEngine;

public class AppLovinConfig
{
	
	private static AppLovinConfig mInstance;

	public static AppLovinConfig Instance
	{
		get
		{
			if (mInstance == null) {
				mInstance = new AppLovinConfig();
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Static and filled only by the constructor, so setSdkKey needs Instance to be read first.
	/// </summary>
	static AndroidJavaObject _androidBridge = null;

	static readonly string AndroidBridge = "com.supersonic.unity.androidbridge.AndroidBridge";

	/// <summary>
	/// Sets the Android AppLovin SDK Key generated for your app
	/// </summary>
	/// <param name="key">Set the App Lovin SDK key for your application.</param>
	public void setSdkKey(string key) {
		_androidBridge.Call ("setAppLovinSDKKey", key);
	}

	/// <summary>
	/// Constructor to fetch the Android bridge instance
	/// </summary>
	public AppLovinConfig () {
		// Disposes only the class handle; the bridge object it returns is kept.
		using(AndroidJavaClass androidBridge = (new AndroidJavaClass(AndroidBridge))){
			_androidBridge = androidBridge.CallStatic<AndroidJavaObject> ("getInstance");
		}
	}
}
