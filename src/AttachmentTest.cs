/*
 * Each frame after Update, while a current clip is set, copies one tracked bone's local position
 * and rotation from a keyframe animation onto this object, skipping negative bone indices.
 */
using UnityEngine;

public class AttachmentTest : MonoBehaviour
{
    public string BoneID;
    public PTKeyframeAnim KFAnimation;

	private void LateUpdate ()
    {
        if (KFAnimation.m_CurrentClip != null)
        {
            int index = KFAnimation.FindTrackedBone(BoneID, false);

            if (index >= 0)
            {
                PTKeyframeAnimBoneTranform tr = KFAnimation.GetTrackedBoneTransform(index);

                transform.localPosition = tr.vPos;
                transform.localRotation = tr.qOrient;
            }
        }
	}
}
