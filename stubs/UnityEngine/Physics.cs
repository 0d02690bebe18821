// Stand-in for Unity's physics: colliders and rigidbodies keep their settings; raycasts test sphere
// and box colliders with real geometry and layer masks; trigger messages (OnTriggerEnter and
// OnTriggerExit) are sent when a trigger and another collider, one of them with a Rigidbody, start
// or stop overlapping. Only spheres are tested for overlap.
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

		/// <summary>The distance along the ray to the first hit, or -1.</summary>
		internal abstract float Intersect(Ray ray);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal Vector3 WorldCenter { get { return transform.position; } }
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal override float Intersect(Ray ray)
		{
			Vector3 oc = ray.origin - WorldCenter;
			float b = Vector3.Dot(oc, ray.direction);
			float c = oc.sqrMagnitude - WorldRadius * WorldRadius;
			float disc = b * b - c;
			if (disc < 0f)
				return -1f;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f)
				t = -b + Mathf.Sqrt(disc);
			return t >= 0f ? (c <= 0f ? 0f : t) : -1f;
		}
	}

	public class BoxCollider : Collider
	{
		/// <summary>The slab test in the box's own space (a unit cube).</summary>
		internal override float Intersect(Ray ray)
		{
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin);
			Vector3 d = toLocal.MultiplyVector(ray.direction);
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float half = 0.5f;
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < -half || o[i] > half)
						return -1f;
					continue;
				}
				float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
			}
			if (tMax < Mathf.Max(tMin, 0f))
				return -1f;
			float tLocal = Mathf.Max(tMin, 0f);
			// the local parameter measures along the scaled direction: back to a world distance
			Vector3 hit = transform.localToWorldMatrix.MultiplyPoint3x4(o + d * tLocal);
			return (hit - ray.origin).magnitude;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = new RaycastHit();
			foreach (RaycastHit hit in hits)
				if (hitInfo.collider == null || hit.distance < hitInfo.distance)
					hitInfo = hit;
			return hitInfo.collider != null;
		}

		/// <summary>Every non-trigger collider on a masked layer that the ray meets, in no order.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					if (c.isTrigger)
						continue;
					float d = c.Intersect(ray);
					if (d >= 0f && d <= maxDistance)
						hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c });
				}
			}
			return hits.ToArray();
		}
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
					spheres.AddRange(go.GetComponents<SphereCollider>());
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
