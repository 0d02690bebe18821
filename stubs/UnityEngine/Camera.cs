// Stand-in for Unity's Camera and view geometry (Ray, Plane, GeometryUtility): a camera looking along
// its transform's forward axis through its projection matrix (a perspective from its field of view
// unless one was set), with the real projection formulas.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		Matrix4x4 m_projection;
		bool m_bCustomProjection;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>As in Unity: view space looks down -z, and clip space runs -1..1 on every axis.</summary>
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_bCustomProjection)
					return m_projection;
				float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), n = nearClipPlane, f = farClipPlane;
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f / (t * aspect);
				m.m11 = 1f / t;
				m.m22 = -(f + n) / (f - n);
				m.m23 = -2f * f * n / (f - n);
				m.m32 = -1f;
				return m;
			}
			set { m_projection = value; m_bCustomProjection = true; }
		}

		/// <summary>Back to the perspective from the field of view, aspect and clip planes.</summary>
		public void ResetProjectionMatrix() { m_bCustomProjection = false; }

		/// <summary>A point through a projective matrix, divided by its w.</summary>
		static Vector3 Project(Matrix4x4 m, Vector3 p)
		{
			return m.MultiplyPoint3x4(p) / (m.m30 * p.x + m.m31 * p.y + m.m32 * p.z + m.m33);
		}

		Vector3 ViewToWorld(Vector3 v) { return transform.position + transform.rotation * new Vector3(v.x, v.y, -v.z); }

		/// <summary>Pixels from the bottom-left corner, and z the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector3 ndc = Project(projectionMatrix, new Vector3(local.x, local.y, -local.z));
			return new Vector3((ndc.x + 1f) * 0.5f * Screen.width, (ndc.y + 1f) * 0.5f * Screen.height, local.z);
		}

		/// <summary>The ray from the near plane through a pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Matrix4x4 inverse = projectionMatrix.inverse;
			float x = position.x / Screen.width * 2f - 1f, y = position.y / Screen.height * 2f - 1f;
			Vector3 near = ViewToWorld(Project(inverse, new Vector3(x, y, -1f)));
			return new Ray(near, ViewToWorld(Project(inverse, new Vector3(x, y, 1f))) - near);
		}

		/// <summary>Each plane is the clip w row plus or minus the x, y or z row, taken to world space.</summary>
		internal Plane[] FrustumPlanes()
		{
			Matrix4x4 p = projectionMatrix;
			Plane[] planes = new Plane[6];
			for (int i = 0; i < 6; i++)
			{
				int r = i / 2;
				float s = i % 2 == 0 ? 1f : -1f;
				Vector3 n = transform.rotation * new Vector3(p[3, 0] + s * p[r, 0], p[3, 1] + s * p[r, 1], -p[3, 2] - s * p[r, 2]);
				float d = p[3, 3] + s * p[r, 3] - Vector3.Dot(n, transform.position);
				planes[i] = new Plane(n, -n * (d / n.sqrMagnitude));
			}
			return planes;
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
