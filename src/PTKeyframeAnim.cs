using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a keyframed clip of bone poses, looping, and keeps the current pose of each tracked bone
/// (linear between keys, held at the ends).
/// </summary>
public class PTKeyframeAnim : MonoBehaviour
{
	[Serializable]
	public class BoneTrack
	{
		public string BoneID = string.Empty;
		public float[] Times = new float[0];
		public Vector3[] Positions = new Vector3[0];
		public Quaternion[] Rotations = new Quaternion[0];

		public void Sample(float fTime, PTKeyframeAnimBoneTranform pose)
		{
			int last = Times.Length - 1;
			if (last < 0)
			{
				return;
			}
			int i = 0;
			while (i < last && Times[i + 1] <= fTime)
			{
				++i;
			}
			int next = Mathf.Min(i + 1, last);
			float span = Times[next] - Times[i];
			float t = (span > 0.0f) ? Mathf.Clamp01((fTime - Times[i]) / span) : 0.0f;
			pose.vPos = Vector3.Lerp(Positions[i], Positions[next], t);
			pose.qOrient = Quaternion.Slerp(Rotations[i], Rotations[next], t);
		}
	}

	[Serializable]
	public class Clip
	{
		public float Length = 1.0f;
		public List<BoneTrack> Tracks = new List<BoneTrack>();
	}

	public Clip m_CurrentClip;
	/// <summary>
	/// The bones whose poses are kept from the start.
	/// </summary>
	public string[] m_TrackedBoneIDs = new string[0];

	private float m_fTime = 0.0f;
	private List<string> m_trackedBones = new List<string>();
	private List<PTKeyframeAnimBoneTranform> m_trackedPoses = new List<PTKeyframeAnimBoneTranform>();

	/// <summary>
	/// The index of a tracked bone, or -1; bAdd starts tracking a bone that is not tracked yet.
	/// </summary>
	public int FindTrackedBone(string boneID, bool bAdd)
	{
		int index = m_trackedBones.IndexOf(boneID);
		if (index < 0 && bAdd)
		{
			m_trackedBones.Add(boneID);
			m_trackedPoses.Add(new PTKeyframeAnimBoneTranform());
			index = m_trackedBones.Count - 1;
			SamplePoses();
		}
		return index;
	}

	void Awake()
	{
		foreach (string boneID in m_TrackedBoneIDs)
		{
			FindTrackedBone(boneID, true);
		}
	}

	public PTKeyframeAnimBoneTranform GetTrackedBoneTransform(int index)
	{
		return m_trackedPoses[index];
	}

	void Update()
	{
		if (m_CurrentClip != null)
		{
			m_fTime = Mathf.Repeat(m_fTime + Time.deltaTime, m_CurrentClip.Length);
			SamplePoses();
		}
	}

	private void SamplePoses()
	{
		if (m_CurrentClip == null)
		{
			return;
		}
		foreach (BoneTrack track in m_CurrentClip.Tracks)
		{
			int index = m_trackedBones.IndexOf(track.BoneID);
			if (index >= 0)
			{
				track.Sample(m_fTime, m_trackedPoses[index]);
			}
		}
	}
}
