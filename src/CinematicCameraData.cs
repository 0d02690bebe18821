using UnityEngine;

public class CinematicCameraData : MonoBehaviour
{
	public float FOV = 60;
	public float Duration = 5;
	public enum ETarget
	{
		Player,
		Action,
		Fixed,
	}
	public ETarget TargetType;
	public float PathRadius = 20;
	public float PathLength = 10;
	public Vector3 TargetPos = Vector3.zero;

	public Vector3 SampleAtPoint( float fT )
	{
		// The path is an arc of length PathLength on a circle of PathRadius, centred on the object
		// and curving toward +Z. The angle is in radians: length 10 on radius 20
		// is 0.5 rad, and fT = 0..1 sweeps from -0.25 to +0.25.
		float fCircumfrence = PathRadius * Mathf.PI * 2;
		float fArcRads = PathLength / fCircumfrence * 2 * Mathf.PI;
		float fSamplePointRads = fArcRads * fT - fArcRads * 0.5f;
		Vector3 vPos = new Vector3( -Mathf.Sin( fSamplePointRads ) * PathRadius, 0, PathRadius - Mathf.Cos( fSamplePointRads ) * PathRadius );
		return transform.TransformPoint( vPos );
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawCube( Vector3.zero, new Vector3( 1, 0.5f, 0.5f ) );
		Gizmos.matrix = Matrix4x4.identity;

		Vector3 vPrev = Vector3.zero;
		for( int s = 0; s <= 32; ++s )
		{
			Vector3 vPos = SampleAtPoint( s / 32.0f );
			if( s > 0 )
			{
				Gizmos.DrawLine( vPrev, vPos );
			}
			vPrev = vPos;
		}

		float fMoveInSize = 2;
		Vector3 vArrowHead = SampleAtPoint( 1 );
		// The arrow barbs sit 2×fMoveInSize back along the path; PathLength must not be zero.
		Vector3 vArrow = SampleAtPoint( 1-((2*fMoveInSize) / Mathf.Abs( PathLength )));
		vArrow += transform.up * fMoveInSize;
		Gizmos.DrawLine( vArrowHead, vArrow );
		vArrow -= transform.up * fMoveInSize * 2;
		Gizmos.DrawLine( vArrowHead, vArrow );
	}

}
