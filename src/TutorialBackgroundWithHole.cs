using UnityEngine;

/// <summary>
/// The darkened tutorial background with a hole over what the player should touch.
/// </summary>
public class TutorialBackgroundWithHole : PTUIDialogBoxBackground
{
	private static TutorialBackgroundWithHole s_instance;

	private Vector2 m_vHolePos = new Vector2(0.5f, 0.5f);

	public static TutorialBackgroundWithHole GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	/// <summary>
	/// The hole's centre as a fraction of the screen, and its size.
	/// </summary>
	public void SetHolePos(Vector2 vScreenFraction, ETutorialBackgroundHoleScale eScale)
	{
		m_vHolePos = vScreenFraction;
	}

	public Vector2 GetHolePos()
	{
		return m_vHolePos;
	}
}
