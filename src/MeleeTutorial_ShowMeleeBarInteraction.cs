using UnityEngine;

/// <summary>
/// Freezes the game to demo the melee bar. A tap only counts after m_minTimeBeforeSkip seconds of
/// real time.
/// </summary>
public class MeleeTutorial_ShowMeleeBarInteraction : PTTutorialStage
{
	private bool m_bDidTap = false;

	[SerializeField]
	private float m_minTimeBeforeSkip = 2.0f;

	MeleePlayer m_meleePlayer;
	
	float skipTimer = 0.0f;

	public override void OnEnter()
	{
		base.OnEnter ();		

		// Reset variables
		m_bDidTap = false;
		skipTimer = 0.0f;

		// Show demo text
		Game.GetInstance().GetTutorialHUD().ToggleDemoText(true);

		// Set callback to detect tap during this stage
		Player player = Game.GetInstance().GetPlayer();
		player.m_onTapDel += OnTap;

		// Pause As game when tutorial interaction shows
		Time.timeScale = 0.0f;

		m_meleePlayer = Game.GetInstance().GetPlayer().GetMeleePlayer();
		// Pause Melee Realtime wait
		m_meleePlayer.MeleeTutorialPause = true;

		// Hide Melee Bar in HUD
		Game.GetInstance().GetHUD().ToggleMeleeBar( false );

		// Display Melee Bar Interaction
		Game.GetInstance().GetTutorialHUD().ToggleMeleeBarInteraction(true);
		
		((MeleeTutorial)m_parentTutorial).didShowMeleeBarInteractionHint = true;
	} 

	public override bool Process( float fTimeStep )
	{
		Update_MeleeBarInteractionAnim();

		skipTimer += Time.unscaledDeltaTime;

		if( skipTimer > m_minTimeBeforeSkip )
		{
			Game.GetInstance().GetTutorialHUD().ToggleDemoText(false);
		}

		if( m_bDidTap )
		{
			OnSucceeded();
		}


		return GetStageIsCompleted();
	}

	public override void OnExit()
	{
		base.OnExit ();

		// Disable Melee Bar Interaction
		Game.GetInstance().GetTutorialHUD().ToggleMeleeBarInteraction(false);

		// Show Melee Bar in HUD
		Game.GetInstance().GetHUD().ToggleMeleeBar( true );

		// Reset tap callback
		Player player = Game.GetInstance().GetPlayer();
		player.m_onTapDel -= OnTap;

		// Resume realtime
		Time.timeScale = 1.0f;

		// Resume Melee Wait UnscaledtimeScale
		m_meleePlayer.MeleeTutorialPause = false;
	}

	/// <summary>
	/// Does the same cleanup as OnExit, so an early hide still resumes time, the melee wait and the
	/// HUD bar.
	/// </summary>
	public override void Hide()
	{
		base.Hide();

		// Disable Melee Bar Interaction
		Game.GetInstance().GetTutorialHUD().ToggleMeleeBarInteraction(false);
		
		// Show Melee Bar in HUD
		Game.GetInstance().GetHUD().ToggleMeleeBar( true );
		
		// Reset tap callback
		Player player = Game.GetInstance().GetPlayer();
		player.m_onTapDel -= OnTap;
		
		// Resume realtime
		Time.timeScale = 1.0f;
		
		// Resume Melee Wait UnscaledtimeScale
		m_meleePlayer.MeleeTutorialPause = false;
	}

	public void OnTap()
	{
		// Taps made before the minimum time are ignored, not queued; the same limit hides the demo
		// text.
		if( skipTimer >= m_minTimeBeforeSkip )
		{
			m_bDidTap = true;
		}
	}

	private void Update_MeleeBarInteractionAnim()
	{
		// Update Melee bar interaction animation
		Game.GetInstance().GetTutorialHUD().UpdateMeleeBarInteractionAnim( Time.unscaledDeltaTime );
	}
}
