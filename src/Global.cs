using UnityEngine;

/// <summary>
/// The persistent "[Global]" root of the boot scene: starts the systems that no other script starts
/// (in Awake) and pumps the ones that no other script pumps (in Update).
/// </summary>
public class Global : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		GameData.Init();
		CoreValues.Init();
		PTInterventionSystem.Init((PTUIIInterventionData)PTXmlResources.Instance.Find("PTUIIInterventionData"));

		// the IAP catalogue, the remote campaigns and the social layer register their parts of the
		// save before it loads
		GameData.GetInstance().IAPCollection.Initialise();
		GameData.GetInstance().RegisterSaveGameHandlers(PTIAPs.GetInstance().Load, PTIAPs.GetInstance().Save);
		DDNACampaignManager.GetInstance().Init();
		GameData.GetInstance().RegisterSaveGameHandlers(PTFacebookInterface.GetInstance().Load, PTFacebookInterface.GetInstance().Save);
		DailyRewards.GetInstance();
		OfferwallProvider.GetInstance();
		GameData.GetInstance().LoadSaveGame();
		DDNACampaignManager.GetInstance().OnBoot();

		PTFacebookInterface.GetInstance().Init();
		PTGPGServicesManager.GetInstance().Initialise(OnPlayGamesSignIn);
		GSManager.GetInstance();
		BackEnd.GetInstance().Login();

		PTPoolManager.Init();
		Debug.Log("Global: version " + PTVersionNumber.GetCurrentVersionNumberStr() + ", core values " + (CoreValues.Get() != null ? "loaded" : "missing"));
	}

	private static void OnPlayGamesSignIn(bool bSuccess)
	{
		if (bSuccess)
		{
			BackEnd.GetInstance().LoginWithGoogle();
		}
	}

	private static bool s_bScreenFadedOut = false;

	/// <summary>
	/// True while the screen is faded to black (between scenes).
	/// </summary>
	public static bool IsScreenFadedOut()
	{
		return s_bScreenFadedOut;
	}

	/// <summary>
	/// True while a mission is running.
	/// </summary>
	public static bool IsInGame()
	{
		return Game.GetInstance() != null;
	}

	void Update()
	{
		PTIAPs.GetInstance().Update();
		PTFacebookInterface.GetInstance().Update();

		// the cloud copy is read once Play Games is signed in, and again after a resume resets it
		if (PTCloudSaveManager.GetInstance() != null && PTGPGServicesManager.GetInstance().IsAuthenticated() && PTCloudSaveManager.GetLastCloudRetrieval() == System.DateTime.MinValue)
		{
			PTCloudSaveManager.GetInstance().RequestCloudSaveRead();
		}
	}

	/// <summary>
	/// On resume the remote campaigns are asked for again.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			DDNACampaignManager.GetInstance().OnResumeApp();
		}
	}

	void LateUpdate()
	{
		GameData.GetInstance().Update();
	}
}
