using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders raycast hits nearest first.
/// </summary>
public class HitDistanceComparer : IComparer<RaycastHit>
{
	public int Compare(RaycastHit a, RaycastHit b)
	{
		return a.distance.CompareTo(b.distance);
	}
}
