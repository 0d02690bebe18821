// Stand-in for Unity's physics: colliders and rigidbodies keep their settings; trigger messages
// (OnTriggerEnter/OnTriggerExit) are sent when a trigger and another collider, one of them with a
// Rigidbody, start or stop overlapping. Only spheres are tested for overlap.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
	}

	internal static class TriggerTracker
	{
		static HashSet<KeyValuePair<Collider, Collider>> s_overlaps = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { s_overlaps.Clear(); }

		/// <summary>Compares this frame's trigger overlaps with the last frame's and sends the messages.</summary>
		internal static void Step(GameObject[] live)
		{
			List<SphereCollider> spheres = new List<SphereCollider>();
			foreach (GameObject go in live)
				if (go.activeInHierarchy)
					foreach (SphereCollider c in go.GetComponents<SphereCollider>())
						if (c.enabled)
							spheres.Add(c);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < spheres.Count; i++)
				for (int j = i + 1; j < spheres.Count; j++)
				{
					SphereCollider a = spheres[i], b = spheres[j];
					if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null))
						continue;
					float reach = a.WorldRadius + b.WorldRadius;
					if ((a.WorldCenter - b.WorldCenter).sqrMagnitude <= reach * reach)
						now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> pair in now)
				if (!s_overlaps.Contains(pair))
					Send(pair, "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> pair in s_overlaps)
				if (!now.Contains(pair) && pair.Key && pair.Value)
					Send(pair, "OnTriggerExit");
			s_overlaps = now;
		}

		static void Send(KeyValuePair<Collider, Collider> pair, string message)
		{
			pair.Key.gameObject.SendMessage(message, pair.Value, SendMessageOptions.DontRequireReceiver);
			pair.Value.gameObject.SendMessage(message, pair.Key, SendMessageOptions.DontRequireReceiver);
		}
	}
}
