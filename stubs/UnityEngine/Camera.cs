// Stand-in for Unity's Camera and view geometry (Ray, Plane, GeometryUtility): a perspective camera
// looking along its transform's forward axis, with the real projection formulas.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Nothing custom is kept, so there is nothing to reset.</summary>
		public void ResetProjectionMatrix() { }

		float TanHalfFoV { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		/// <summary>Pixels from the bottom-left corner, and z the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float t = TanHalfFoV;
			float x = local.x / (local.z * t * aspect);
			float y = local.y / (local.z * t);
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, local.z);
		}

		/// <summary>The ray from the near plane through a pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float t = TanHalfFoV;
			Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * t * aspect, (position.y / Screen.height * 2f - 1f) * t, 1f);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		internal Plane[] FrustumPlanes()
		{
			float t = TanHalfFoV, a = aspect;
			Quaternion q = transform.rotation;
			Vector3 p = transform.position, f = transform.forward;
			return new[]
			{
				new Plane(q * new Vector3(1, 0, t * a), p),
				new Plane(q * new Vector3(-1, 0, t * a), p),
				new Plane(q * new Vector3(0, 1, t), p),
				new Plane(q * new Vector3(0, -1, t), p),
				new Plane(f, p + f * nearClipPlane),
				new Plane(-f, p + f * farClipPlane),
			};
		}
	}

	public struct Ray
	{
		Vector3 m_origin, m_direction;
		public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }
		public Vector3 origin { get { return m_origin; } }
		public Vector3 direction { get { return m_direction; } }
		public Vector3 GetPoint(float distance) { return m_origin + m_direction * distance; }
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}
		public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }
	}

	public static class GeometryUtility
	{
		/// <summary>Left, right, bottom, top, near and far planes, facing inwards.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera) { return camera.FrustumPlanes(); }
	}
}
