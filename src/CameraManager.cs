/*
 * Drives the one rendered Unity camera from a set of CameraBase rigs. Each frame, Process updates
 * every rig and its blend weight, then starts from the active rig's CameraState. It pulls that
 * state toward any other rig that still has weight, then applies an off-centre zoom, a shake
 * offset and an aspect-corrected field of view to m_MainCamera. Game and gun rigs are tracked
 * separately, so a gun view can interrupt play while game-camera changes are still recorded. It
 * also offers screen-to-world aim raycasts and sphere tests against the frustum planes taken
 * during Process.
 */
using UnityEngine;

//-------------------------------
public class CameraManager : MonoBehaviour
{
	// SINGLETON
	public static CameraManager s_Instance = null;
	public static CameraManager GetInstance(){ return s_Instance; }



	//-------------------------------
	// PUBLIC/PRIVATE VARS
	//-------------------------------
	public Camera m_MainCamera;
	/// <summary>
	/// Its offset is recomputed in Process from unscaled time, so it still decays when the time
	/// scale is 0. The offset is added only to the final camera position, never to any rig's state.
	/// </summary>
	private CameraShake m_CameraShake = new CameraShake();
	/// <summary>
	/// Every rig here is processed and blended each frame. A lookup by name returns the first entry
	/// whose m_CameraName matches.
	/// </summary>
	public  CameraBase[] m_Cameras;

	public PTMultiPostFXConfig m_PostFXOverride = null;


	private CameraBase m_ActiveCamera;
	private OffCenterProjection m_OffCenterProjection;
	/// <summary>
	/// The rig that play returns to after the gun view. SwitchGameCamera keeps it current even
	/// while the gun camera is up.
	/// </summary>
	private CameraBase m_GameCamera;
	private CameraBase m_GunCamera;

	private bool m_bGameCameraActive;

	/// <summary>
	/// Filled in Process and read by FrustumCheck, so it is null until Process has run once.
	/// </summary>
	private Plane[] m_FrustumPlanes;


	//Zooming
	private Vector3 m_vOCP = new Vector3( 0, 0, 1 );
	/// <summary>
	/// In m_vOCP and this target, x and y are the zoom centre as 0..1 screen fractions, and z is
	/// the zoom factor, where 1 means no zoom. ProcessZooming eases m_vOCP toward this target.
	/// </summary>
	private Vector3 m_vOCPTarget = new Vector3( 0, 0, 1 );

	private Vector3 m_vLookTowardsPos = Vector3.zero;

	//-------------------------------
	// CONSTS
	//-------------------------------
	const float k_fFoVHVBlend = 0.8f;
	const float k_fBaseAspect = 16 / 9.0f;


	//-------------------------------
	// Unity Methods
	//-------------------------------
	void Awake()
	{
		s_Instance = this;

		//get gun & main cameras
		m_GunCamera = FindCamera( "GunCamera" );
		m_GameCamera = FindCamera( "DefaultCamera" );

		//reset
		m_ActiveCamera = null;
		m_bGameCameraActive = true;
		// At this point m_ActiveCamera is null and the game view is flagged active, so this
		// activates DefaultCamera and turns every other rig off. Process needs an active rig.
		SwitchGameCamera( m_GameCamera.m_CameraName, 0 );

		//make sure parent is null (so that the world isnt offset)
		m_MainCamera.transform.parent = null;

		//get components
		m_OffCenterProjection = m_MainCamera.GetComponent<OffCenterProjection>();

		//attach object close to the camera in order to pick it up for the weapon select
		GameObject weaponSelectionTrigger = new GameObject();
		// A kinematic, gravity-free body with a sphere collider is placed at the camera's origin.
		// It is tagged MainCamera and put on the weapon-select layer, so weapon-select triggers
		// can detect the camera.
		weaponSelectionTrigger.tag = "MainCamera";
		weaponSelectionTrigger.layer = LayerHelper.GetWeaponSelectLayer();

		if( weaponSelectionTrigger.GetComponent<SphereCollider>() == null )
		{
			weaponSelectionTrigger.gameObject.AddComponent<SphereCollider>();
		}
		if( weaponSelectionTrigger.GetComponent<Rigidbody>() == null )
		{
			Rigidbody rbody = weaponSelectionTrigger.gameObject.AddComponent<Rigidbody>();
			rbody.isKinematic = true;
			rbody.useGravity = false;
		}
		weaponSelectionTrigger.transform.parent = m_MainCamera.transform;
		weaponSelectionTrigger.transform.localPosition = Vector3.zero;

	}

	/// <summary>
	/// Adds the post-effect, enabler and blur components if they are missing. The config comes from
	/// m_PostFXOverride first, otherwise from the selected challenge. When both are null, the post
	/// effect keeps whatever config it already had.
	/// </summary>
	public void InitPostFX()
	{
		//post fx
		PTMultiPostFX postFX = m_MainCamera.GetComponent<PTMultiPostFX>();
		if( postFX == null )
		{
			postFX = m_MainCamera.gameObject.AddComponent<PTMultiPostFX>();
		}

		PostEffectEnabler fxEnabler = m_MainCamera.GetComponent<PostEffectEnabler>();
		if( fxEnabler == null )
		{
			fxEnabler = m_MainCamera.gameObject.AddComponent<PostEffectEnabler>();
		}

		PTMultiPostFXConfig fxConfig = null;

		if( m_PostFXOverride != null )
		{
			fxConfig = m_PostFXOverride;
		}

		if( fxConfig == null )
		{
			fxConfig = GameData.GetInstance().GetSelectedChallenge().GetPostFXConfig();
		}

		if( fxConfig != null )
		{
			postFX.ApplyConfig( fxConfig );
		}

		//screen blur
		if( m_MainCamera.GetComponent<ScreenBlur2>() == null )
		{
			m_MainCamera.gameObject.AddComponent<ScreenBlur2>();
		}
		ScreenBlur2 sblur = m_MainCamera.GetComponent<ScreenBlur2>();
		sblur.m_layer = ScreenBlur2.EBlurLayer.Game;
	}


	//-------------------------------
	// CAMERA MANAGEMENT
	//-------------------------------
	public void ActivateGunCamera( bool bEnable, float fBlendTime )
	{
		if( bEnable )
		{
			ActivateCamera( m_GunCamera, fBlendTime );
		}
		else
		{
			ActivateCamera( m_GameCamera, fBlendTime );
		}

		// While the gun camera is up, SwitchGameCamera only stores the new game camera.
		m_bGameCameraActive = !bEnable;
	}



	/// <summary>
	/// Unknown names are ignored. A found rig always becomes the game camera, but it is switched to
	/// only when the game view is showing and it is not already active. During the gun view it
	/// waits for ActivateGunCamera(false).
	/// </summary>
	public void SwitchGameCamera( string strCam, float fBlendTime )
	{
		CameraBase cam = FindCamera( strCam );
		if( cam != null )
		{
			if( cam != m_ActiveCamera )
			{
				if( m_bGameCameraActive )
				{
					ActivateCamera( cam, fBlendTime );
				}
			}

			m_GameCamera = cam;
		}
	}


	/// <summary>
	/// Turns on only the given rig and passes the blend time to every rig, so the others fade out.
	/// A null or unlisted rig leaves all of them off.
	/// </summary>
	private void ActivateCamera( CameraBase cam, float fBlendTime )
	{
		int iNumCams = m_Cameras.Length;
		for( int c=0; c<iNumCams; ++c )
		{
			m_Cameras[ c ].SetActive( m_Cameras[ c ] == cam, fBlendTime );
		}

		m_ActiveCamera = cam;
	}



	public CameraBase FindCamera( string strCam )
	{
		int iNumCams = m_Cameras.Length;
		for( int c=0; c<iNumCams; ++c )
		{
			if( m_Cameras[ c ].m_CameraName == strCam )
			{
				return m_Cameras[ c ];
			}
		}

		//if we hit here the camera was not found
		return null;
	}



	/// <summary>
	/// Weights are divided by their sum and eased with SmoothStep before each non-active rig is
	/// blended in, in array order. Example: an outgoing rig at 0.25 with the active one at 0.75
	/// gives 0.25, and SmoothStep turns that into 0.156, so the view sits about 16% of the way
	/// toward the outgoing rig.
	/// </summary>
	public void Process( float fTimeStep )
	{
		// Update where we are looking
		UpdateCameraFocus(fTimeStep);

		//update all cameras
		int iNum = m_Cameras.Length;
		for( int c=0; c<iNum; ++c )
		{
			m_Cameras[ c ].Process( fTimeStep );
			m_Cameras[ c ].UpdateBlendWeight( fTimeStep );
		}

		//determine the overall weight
		float fTotalWeight = 0;
		for( int c=0; c<iNum; ++c )
		{
			fTotalWeight += m_Cameras[ c ].GetBlendWeight();
		}

		//make active camera 100%
		CameraState cs = m_ActiveCamera.GetState();

		//now to interpolate
		for( int c=0; c<iNum; ++c )
		{
			float fWeight = m_Cameras[ c ].GetBlendWeight();

			if( fWeight > 0 && m_Cameras[ c ] != m_ActiveCamera )
			{
				float fBlendAmount = Mathf.SmoothStep( 0, 1, (fWeight / fTotalWeight ) );
				CameraState csThis = m_Cameras[ c ].GetState();

				cs.vPos = Vector3.Lerp( cs.vPos, csThis.vPos, fBlendAmount );
				cs.qOrient = Quaternion.Slerp( cs.qOrient, csThis.qOrient, fBlendAmount );
				cs.fFoV = Mathf.Lerp( cs.fFoV, csThis.fFoV, fBlendAmount );
			}
		}

		//activate that camera
		m_MainCamera.ResetProjectionMatrix();
		// The planes come from the camera's transform and projection as they stand here, before
		// this frame's position and rotation are written below.
		m_FrustumPlanes = GeometryUtility.CalculateFrustumPlanes( m_MainCamera );

		//process camera zooming
		ProcessZooming( RealTime.deltaTime );

		//Camera shake
		m_CameraShake.Process( Time.unscaledDeltaTime );

		//Camera Shake and the fov correction
		m_MainCamera.transform.position = cs.vPos + m_CameraShake.GetPositionOffset();
		m_MainCamera.transform.rotation = cs.qOrient;
		// CorrectFoV treats the rig FoV as vertical at 16:9 and keeps 0.8 of the change needed to
		// preserve its horizontal extent. Example: 60 degrees at 16:9 is about 91.5 degrees
		// horizontally. On a 4:3 screen that becomes about 75.2 degrees vertically, and the blend
		// gives about 72.1 degrees.
		m_MainCamera.fieldOfView = CorrectFoV( cs.fFoV, k_fBaseAspect, k_fFoVHVBlend );
	}

	/// <summary>
	/// Drops every inactive rig's weight to 0, so the next Process shows the active rig alone and
	/// cuts any blend in progress.
	/// </summary>
	public void SkipCameraBlend()
	{
		int iNumCams = m_Cameras.Length;
		for( int c=0; c<iNumCams; ++c )
		{
			if( !m_Cameras[ c ].IsActive() )
			{
				m_Cameras[ c ].SetBlendWeight( 0 );
			}
		}
	}


	//-------------------------------
	// UTIL
	//-------------------------------

	private float CorrectFoV( float fVFoV, float fBaseAspect, float fBlend )
	{
		// calc current aspect
		float fAspect = (float)Screen.width / Screen.height;

		// convert specified vertical FoV to its equivalent at 1.778 aspect ratio
		float fHFoV = FoV_V2H( fVFoV * Mathf.Deg2Rad, fBaseAspect );

		// convert the above FoV to its equivalent at our current aspect
		float fCorrectedVFoV = FoV_H2V( fHFoV, fAspect ) * Mathf.Rad2Deg;

		// return a lerp between default and corrected
		return Mathf.Lerp( fVFoV, fCorrectedVFoV, fBlend );
	}

	public float FoV_H2V( float fHFoV_Radians, float fAspect )
	{
		return 2 * Mathf.Atan( Mathf.Tan( fHFoV_Radians * 0.5f ) / fAspect );
	}

	public float FoV_V2H( float fVFoV_Radians, float fAspect )
	{
		return 2 * Mathf.Atan( fAspect * Mathf.Tan( fVFoV_Radians * 0.5f ) );
	}

	//-------------------------------
	// Zooming
	//-------------------------------
	private void ProcessZooming( float fTimeStep, bool bInstant = false )
	{
		// At a zoom of about 1 or less the centre snaps to the target, since an unzoomed view has
		// no offset to ease.
		if( m_vOCP.z <= 1.01f )
		{
			m_vOCP.x = m_vOCPTarget.x;
			m_vOCP.y = m_vOCPTarget.y;
		}
		else
		{
			float fPosLerpAmount = fTimeStep * 2;

			if( bInstant ) fPosLerpAmount = 1;

			// The centre moves only while zoom is holding or increasing, at a rate of 2 per second
			// (1 when instant). While zooming out it stays put until zoom is nearly 1.
			if( m_vOCP.z <= m_vOCPTarget.z )
			{
				m_vOCP.x = Mathf.Lerp( m_vOCP.x, m_vOCPTarget.x, fPosLerpAmount );
				m_vOCP.y = Mathf.Lerp( m_vOCP.y, m_vOCPTarget.y, fPosLerpAmount );
			}
		}

		if( bInstant )
		{
			m_vOCP.z = m_vOCPTarget.z;
		}
		else
		{
			if( m_vOCP.z < m_vOCPTarget.z )
			{
				m_vOCP.z = Mathf.Lerp( m_vOCP.z, m_vOCPTarget.z, fTimeStep * 1.25f );
			}
			else
			{
				m_vOCP.z = Mathf.Lerp( m_vOCP.z, m_vOCPTarget.z, fTimeStep * 2.5f );
			}
		}

		//apply
		float fRange = ( m_vOCP.z - 1) * 0.5f;

		// The offset spans half the extra zoom on each side. Example: zoom 3 gives a range of 1,
		// so a centre x of 0.75 yields XOfs 0.5, and a centre of 0.5 yields 0.
		m_OffCenterProjection.XOfs = Mathf.Lerp( -fRange, fRange, m_vOCP.x );
		m_OffCenterProjection.YOfs = Mathf.Lerp( -fRange, fRange, m_vOCP.y );

		m_OffCenterProjection.Zoom = m_vOCP.z;
	}

	public void ZoomInOn( Vector2 vScreenPos, float fZoom, bool bInstant = false )
	{
		// vScreenPos is in pixels and becomes 0..1 here. A zoom below 1 resets to no zoom, centred.
		if( fZoom >= 1 )
		{
			Vector2 vNewPos = new Vector2( vScreenPos.x / Screen.width, vScreenPos.y / Screen.height );

			m_vOCPTarget.x = vNewPos.x;
			m_vOCPTarget.y = vNewPos.y;
			m_vOCPTarget.z = fZoom;
		}
		else
		{
			m_vOCPTarget.x = 0.5f;

			m_vOCPTarget.y = 0.5f;
			m_vOCPTarget.z = 1;
		}

		if( bInstant )
		{
			ProcessZooming( 0, true );
		}
	}

	public float GetCurrentZoom()
	{
		return m_OffCenterProjection.Zoom;
	}

	public Vector2 GetCurrentZoomPosition()
	{
		return m_vOCP;
	}

	public Vector3 GetLookTowardsPos()
	{
		return m_vLookTowardsPos;
	}

	/// <summary>
	/// Called at the start of Process. During melee the focus point is the opponent's position,
	/// otherwise it is the player's facing target. This needs a player and, in melee, an opponent.
	/// </summary>
	public void UpdateCameraFocus(float fTimeStep)
	{
		Player p = Game.GetInstance().GetPlayer();
		if(p.GetState() == Player.EPlayerState.Melee)
		{
			m_vLookTowardsPos = p.GetMeleeOpponent().transform.position;
		}
		else
		{
			m_vLookTowardsPos = p.GetFacingTarget();
		}
	}

	//-------------------------------
	// RAYCASTING
	//-------------------------------
	public bool RaycastAimPos( Vector2 vTouch, out Vector3 vWorld )
	{
		// vTouch is in screen pixels. A hit within 500 units on the aiming layers gives the hit
		// point; otherwise the point 500 units along the ray is used, so vWorld is always set.
		Ray r = m_MainCamera.ScreenPointToRay( new Vector3( vTouch.x, vTouch.y ) );
		RaycastHit hit = new RaycastHit();

		//cast to objects 
		if( Physics.Raycast( r, out hit, 500, LayerHelper.AimingLayerMask() ) )
		{
			vWorld = hit.point;
			return true;
		}

		//otherwise just return a normal position as if at an infinite distance
		vWorld = r.GetPoint( 500 );
		return true;
	}



	/// <summary>
	/// Rejects the sphere only when it lies wholly outside one plane. Unity's frustum planes face
	/// inward, so a distance below -fRadius means the sphere is fully outside that plane.
	/// </summary>
	public bool FrustumCheck( Vector3 vPos, float fRadius )
	{
		//planes...
		for( int p=0; p < m_FrustumPlanes.Length; ++p )
		{
			//exclude if on the wrong side...
			if( m_FrustumPlanes[ p ].GetDistanceToPoint( vPos ) < -fRadius )	return false;
		}

		return true;
	}


	//-------------------------------
	//	Camera Shaking
	//-------------------------------

	public void TriggerSmallShake()
	{
		m_CameraShake.TriggerSmallShake();
	}
	public void TriggerBigShake()
	{
		m_CameraShake.TriggerBigShake();
	}
	public void TriggerCustomShake( float force, float duration )
	{
		m_CameraShake.TriggerCustomShake( force, duration );
	}

	public void TriggerWobble()
	{
		m_CameraShake.TriggerWobble();
	}

	//-------------------------------
	//	Accessors For Other Classes
	//-------------------------------

	public CameraBase GetCurrentGameCamera()	{	return m_GameCamera; }
	public Camera GetMainCamera() { return m_MainCamera; }
}
