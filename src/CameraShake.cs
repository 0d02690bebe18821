/*
 * Produces a per-frame position offset from a random shake and a sum-of-sines wobble. Each is
 * scaled by its own timer, which falls at 2 per second, so both fade to zero.
 */
using UnityEngine;

//-------------------------------------
public class CameraShake
{
	private const float c_fSmallShakeForce = 0.25f;
	private const float c_fBigShakeForce = 0.5f;

	private float		m_fShakeTimer = 0;
	private float		m_fWobbleTimer = 0;
	private float		m_fWobbleCycle = 0;

	private Vector3		m_vPosOfs = Vector3.zero;

	private float m_fCurrentShakeForce = c_fSmallShakeForce;

	//*****************
	public CameraShake()
	{
	}

	//*****************
	public void Process( float fTimeStep )
	{
		m_vPosOfs = Vector3.zero;

		//Shake
		if( m_fShakeTimer > 0 )
		{
			// A small shake starts at 0.25 x 1 and lasts 0.5 s. A big shake starts at 0.5 x 2 = 1
			// and lasts 1 s. A custom shake lasts duration/2 seconds.
			m_vPosOfs += ( Random.insideUnitSphere * ( m_fCurrentShakeForce * m_fShakeTimer ) );
			m_fShakeTimer -= fTimeStep * 2;
		}

		//wobble
		if( m_fWobbleTimer > 0 )
		{
			m_fWobbleCycle += fTimeStep;
			
			//add wobble
			float fWobbleAmount = 0.0150f;

			//process
			Vector3 vWobbleOfs;
			vWobbleOfs.x = ( Mathf.Sin( m_fWobbleCycle * 15 ) + Mathf.Cos( m_fWobbleCycle * 39 )) * fWobbleAmount;
			// Each axis sums two waves at different frequencies, and the vertical term is doubled.
			// A wobble fades out over 0.5 s.
			vWobbleOfs.y = ( Mathf.Sin( m_fWobbleCycle * 23 ) + Mathf.Cos( m_fWobbleCycle * 37 )) * fWobbleAmount * 2;
			vWobbleOfs.z = ( Mathf.Sin( m_fWobbleCycle * 17 ) + Mathf.Cos( m_fWobbleCycle * 22 )) * fWobbleAmount;
			m_fWobbleTimer -= fTimeStep * 2;

			m_vPosOfs += ( vWobbleOfs * m_fWobbleTimer );
		}
		else
		{
			m_fWobbleCycle = Random.Range( 0f, 1000f ); //so it always starts somewhere else
		}
	}

	//*****************
	public Vector3 GetPositionOffset() { return m_vPosOfs; }




	public void TriggerSmallShake()
	{
		m_fShakeTimer = 1.0f;
		m_fCurrentShakeForce = c_fSmallShakeForce;
	}

	public void TriggerBigShake()
	{
		m_fShakeTimer = 2.0f;
		m_fCurrentShakeForce = c_fBigShakeForce;
	}

	public void TriggerCustomShake( float force, float duration )
	{
		m_fShakeTimer = duration;
		m_fCurrentShakeForce = force;
	}

	public void TriggerWobble()
	{
		m_fWobbleTimer = 1.0f;
	}
}
