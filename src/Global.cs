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
		PTPoolManager.Init();
		Debug.Log("Global: version " + PTVersionNumber.GetCurrentVersionNumberStr() + ", core values " + (CoreValues.Get() != null ? "loaded" : "missing"));
	}

	/// <summary>
	/// True while a mission is running.
	/// </summary>
	public static bool IsInGame()
	{
		return Game.GetInstance() != null;
	}

	void LateUpdate()
	{
		GameData.GetInstance().Update();
	}
}
