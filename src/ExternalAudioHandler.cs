using System.Runtime.InteropServices;
using UnityEngine;

public class ExternalAudioHandler
{
	private const string GAME_OBJECT = "[PTMusic]";
	private const string METHOD = "ExternalAudioNotification";

	#if !UNITY_EDITOR && UNITY_IPHONE
	[DllImport("__Internal", EntryPoint = "IsExternalAudioPlaying")]
	private static extern bool IsExternalAudioPlaying();
	[DllImport("__Internal", EntryPoint = "RegisterUnityExternalAudioCallbackListener")]
	private static extern void RegisterUnityExternalAudioCallbackListener(string gameObject, string method);
	#endif

	public static bool Active
	{
		get
		{
			#if !UNITY_EDITOR && UNITY_IPHONE
			return Application.platform == RuntimePlatform.IPhonePlayer && IsExternalAudioPlaying();
			#else
			return false;
			#endif
		}
	}

	public static void RegisterUnityExternalAudioCallbackListener()
	{
		#if !UNITY_EDITOR && UNITY_IPHONE
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		RegisterUnityExternalAudioCallbackListener(GAME_OBJECT, METHOD);
		#endif
	}
}
