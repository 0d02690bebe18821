/*
 * A CameraBase rig that sits at a configured offset from the player, in the player's facing frame,
 * and looks at a second offset point. Roll and FoV come from the same config. A config change
 * blends from a snapshot of the current blended values to the new target over a set time.
 */
using UnityEngine;

//-------------------------------------
public class CameraOffsetFromPlayer : CameraBase
{
	//-------------------------------------
	//ACCESSORS
	//-------------------------------------

	public CameraDefOffsetFromPlayer DefaultConfig;

	public CameraDefOffsetFromPlayer ActiveConfig;
	private CameraState m_CurrentState;

	private CameraConfigOffsetFromPlayer m_cfg = new CameraConfigOffsetFromPlayer();
	private CameraConfigOffsetFromPlayer m_cfgPrev = new CameraConfigOffsetFromPlayer();
	/// <summary>
	/// m_cfg is the blended result, m_cfgPrev a copy of it taken at each switch, and m_cfgDest the
	/// target, which SwitchConfig takes by reference from the chosen definition.
	/// </summary>
	private CameraConfigOffsetFromPlayer m_cfgDest = new CameraConfigOffsetFromPlayer();

	private float		m_fConfigLerp	= 1;
	private float		m_fConfigLerpSpeed = 1;



	//-------------------------------------
	//CAMERA STUFF
	//-------------------------------------
	Vector3				m_vLookAtPos = Vector3.zero;
	Vector3				m_vCamPos = Vector3.zero;

	//*****************
	public CameraOffsetFromPlayer(){}
	//*****************


	public override void Awake()
	{
		m_fConfigLerp = 1.0f;
		m_fConfigLerpSpeed = 1.0f;

		base.Awake();
	}

	//*****************
	public void SwitchConfig( CameraDefOffsetFromPlayer cfg, float fBlendTime )
	{
		if( cfg == null )
		{
			cfg = DefaultConfig;
		}

		m_cfgPrev.CopyFrom( m_cfg );

		ActiveConfig = cfg;
		m_cfgDest = cfg.Config;

		m_fConfigLerp = 0;
		// A blend time of 0 gives an infinite rate, so Min clamps the blend to 1 on the next
		// processed frame.
		m_fConfigLerpSpeed = 1f / fBlendTime;
	}



	//*****************
	public override void Process( float fTimeStep )
	{
		//this is fix independent
		if( !m_bActive )	return;

		bool bJustActivated = ( m_bActive && !m_bWasActive );

		if( m_fConfigLerp < 1 )
		{
			m_fConfigLerp = Mathf.Min( m_fConfigLerp + ( m_fConfigLerpSpeed * fTimeStep ), 1.0f );

			// A rig that has just become active jumps straight to its target config. While
			// inactive, the blend does not advance.
			if( bJustActivated ) m_fConfigLerp = 1;
		}

		m_cfg.Lerp( m_cfgPrev, m_cfgDest, Mathf.SmoothStep( 0, 1, m_fConfigLerp ) );


		//Do player stuff
		Player p = Game.GetInstance().GetPlayer();

		Quaternion qCamOrient = p.GetFacingDir();
		Matrix4x4 mat = Matrix4x4.TRS( p.GetTransform().position, qCamOrient, Vector3.one );
		// Offsets are in player space: the matrix rotates them by the facing and adds the player's
		// position. Roll then turns the view about its own forward axis.
		m_vCamPos = mat.MultiplyPoint3x4( m_cfg.CamOffset );
		m_vLookAtPos = mat.MultiplyPoint3x4( m_cfg.LookAtOffset );
		m_CurrentState.vPos = m_vCamPos;
		m_CurrentState.fRoll = m_cfg.RollAmount;
		m_CurrentState.qOrient = Quaternion.LookRotation( m_vLookAtPos - m_vCamPos );
		m_CurrentState.qOrient *= Quaternion.AngleAxis( m_CurrentState.fRoll, Vector3.forward );
		m_CurrentState.fFoV = m_cfg.FOV;

	}


	//*****************
	public override CameraState GetState()
	{
		return m_CurrentState;
	}

	//-------------------------------------
}
