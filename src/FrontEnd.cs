using UnityEngine;

/// <summary>
/// The front-end controller: its music, camera shots, supply drops, and leaving for a mission.
/// </summary>
public class FrontEnd : MonoBehaviour
{
	private const float c_fWideAspect = 16.0f / 9.0f;

	private static FrontEnd s_instance;

	[SerializeField] private SupplyRun m_supplyRun;

	private SupplyDrops m_supplyDrops = new SupplyDrops();
	private string m_cameraShot = "Default";
	private bool m_bExiting = false;

	public static FrontEnd GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	/// <summary>
	/// The front end starts its music (the music player's default).
	/// </summary>
	void Start()
	{
		PTMusic.GetInstance().PlayMusic(null, true, 1.0f, 0.5f);
	}

	/// <summary>
	/// 1 on a 16:9 screen or wider, less on narrower screens (0.75 at 4:3).
	/// </summary>
	public static float GetAspectModifier()
	{
		return Mathf.Clamp01(((float)Screen.width / Screen.height) / c_fWideAspect);
	}

	/// <summary>
	/// Moves to a named camera shot, at once or with a blend.
	/// </summary>
	public void ChangeCamera(string shotName, bool bInstant)
	{
		m_cameraShot = shotName;
	}

	public string GetCameraShot()
	{
		return m_cameraShot;
	}

	public SupplyRun GetSupplyRun()
	{
		return m_supplyRun;
	}

	public SupplyDrops GetSupplyDrops()
	{
		return m_supplyDrops;
	}

	/// <summary>
	/// Leaves the front end for the chosen mission.
	/// </summary>
	public void ExitFE()
	{
		m_bExiting = true;
		Debug.Log("FrontEnd: leaving for mission " + UIActions_Missions.GetInstance().GetCurrentMission());
	}

	public bool IsExiting()
	{
		return m_bExiting;
	}
}
