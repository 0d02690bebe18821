using UnityEngine;

/// <summary>
/// The in-mission controller: holds the mission's player, HUD and camera rig, and moves the camera
/// after everything else each frame.
/// </summary>
public class Game : MonoBehaviour
{
	private static Game s_instance;

	[SerializeField]
	private Player m_player;

	[SerializeField]
	private HUD m_HUD;

	[SerializeField]
	private CameraManager m_cameraManager;

	[SerializeField]
	private TutorialHUD m_tutorialHUD;

	private bool m_bPaused = false;

	public static Game GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	/// <summary>
	/// The follow cameras start on their default configurations.
	/// </summary>
	void Start()
	{
		foreach (CameraBase cam in m_cameraManager.m_Cameras)
		{
			CameraOffsetFromPlayer follow = cam as CameraOffsetFromPlayer;
			if (follow != null)
			{
				follow.SwitchConfig(null, 0.0f);
			}
		}
	}

	void LateUpdate()
	{
		m_cameraManager.Process(Time.deltaTime);
	}

	public Player GetPlayer()
	{
		return m_player;
	}

	public HUD GetHUD()
	{
		return m_HUD;
	}

	public CameraManager GetCameraManager()
	{
		return m_cameraManager;
	}

	public TutorialHUD GetTutorialHUD()
	{
		return m_tutorialHUD;
	}

	public bool IsPaused()
	{
		return m_bPaused;
	}

	/// <summary>
	/// Pausing stops game time.
	/// </summary>
	public void SetPaused(bool bPaused)
	{
		m_bPaused = bPaused;
		Time.timeScale = bPaused ? 0.0f : 1.0f;
	}

	public void OnWeaponOutOfAmmo(SelectedWeaponType weapon)
	{
		m_HUD.ShowOutOfAmmo(weapon);
	}
}
