/*
 * Holds the camera anchor object, its Animation and the FoV the animations were authored for. It
 * provides helpers to replace the Animation and to zero the pose of the anchor's parent.
 */
using UnityEngine;

//-------------------------------------
public class PlayerCameraAnimator : MonoBehaviour
{
	//-------------------------------------
	//ACCESSORS
	//-------------------------------------
	public GameObject m_CameraPosObj;

	public Animation m_Animation;

	//anims made with this FoV
	public float m_FoV = 45;

	//-------------------------------------
	//ACCESSORS
	//-------------------------------------
	public void ResetAnimations()
	{
		GameObject go = m_Animation.gameObject;
		// Removes the old component at once; the replacement added next starts with no clips.
		DestroyImmediate( m_Animation );
		m_Animation = go.AddComponent<Animation>();
	}

	public void SetFoV( float fov )
	{
		m_FoV = fov;
	}

	//*****************
	public void ResetNodeThatShouldntReallyHaveBeenAnimated()	///UARGH. Bones have broken loads of times!
	{
		m_CameraPosObj.transform.parent.localRotation = Quaternion.identity;
		m_CameraPosObj.transform.parent.localPosition = Vector3.zero;
	}

	//-------------------------------------
}
