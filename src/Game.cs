using UnityEngine;

/// <summary>
/// The in-mission controller: holds the mission's player and runs its parts each frame.
/// </summary>
public class Game : MonoBehaviour
{
	private static Game s_instance;

	[SerializeField]
	private Player m_player;

	public static Game GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	public Player GetPlayer()
	{
		return m_player;
	}
}
