/*
 * Checks the mission's camera manager. It covers the follow camera's offset and field of view,
 * blends and skips between named cameras, the gun camera taking over, zoom about a screen point,
 * and aim rays and frustum checks. The constructor boots a fresh mission for each test. MainCamera
 * asks the manager again on every read.
 */
using UnityEngine;
using Xunit;

public class CameraTests : TestScene
{
	readonly Scene.MissionParts m_mission;

	public CameraTests()
	{
		Boot();
		m_mission = Scene.Mission();
	}

	Transform MainCamera { get { return m_mission.Cameras.GetMainCamera().transform; } }

	[Fact]
	public void FollowCameraSitsAtItsOffsetWithACorrectedFoV()
	{
		// No frame runs after 1920×1080 is restored, so the position and field of view asserted
		// below are those worked out on the square 1000×1000 screen.
		UnityEngine.Screen.width = 1000;
		UnityEngine.Screen.height = 1000;
		EngineHost.Frames(2, 0.1f);
		UnityEngine.Screen.width = 1920;
		UnityEngine.Screen.height = 1080;
		Assert.Equal(new Vector3(0, 5, -10), MainCamera.position);
		// The camera at (0,5,-10) looking along (0,-3,20) aims at the point (0,2,10).
		Assert.Equal(0f, Quaternion.Angle(Quaternion.LookRotation(new Vector3(0, -3, 20)), MainCamera.rotation), 2);
		Assert.Equal(85.19f, m_mission.Cameras.GetMainCamera().fieldOfView, 1);

		// Turning the player 90° about Y maps the offset (0,5,-10) to (-10,5,0). Added to the
		// player's (10,0,0), that gives (0,5,0).
		m_mission.Player.transform.position = new Vector3(10, 0, 0);
		m_mission.Player.transform.rotation = Quaternion.Euler(0, 90, 0);
		EngineHost.Frame(0.1f);
		Assert.Equal(new Vector3(0, 5, 0), MainCamera.position);
	}

	[Fact]
	public void BlendsSkipsAndTheGunCameraOverride()
	{
		CameraBase cinematic = new GameObject("Cinematic").AddComponent<CameraBase>();
		cinematic.m_CameraName = "Cinematic";
		cinematic.transform.position = new Vector3(20, 5, -10);
		m_mission.Cameras.m_Cameras = new[] { m_mission.Cameras.m_Cameras[0], m_mission.Cameras.m_Cameras[1], cinematic };
		EngineHost.Frame(0.1f);

		m_mission.Cameras.SwitchGameCamera("Cinematic", 1f);
		// A 1 s blend, half done after 0.5 s, puts x midway between 0 and 20.
		EngineHost.Frames(5, 0.1f);
		Assert.Equal(10f, MainCamera.position.x, 2);
		m_mission.Cameras.SkipCameraBlend();
		EngineHost.Frame(0.1f);
		Assert.Equal(new Vector3(20, 5, -10), MainCamera.position);

		// While the gun camera is active, the manager still records DefaultCamera as current, but
		// the view sits at (0,8,-2) until the gun camera is released.
		m_mission.Cameras.ActivateGunCamera(true, 0f);
		m_mission.Cameras.SwitchGameCamera("DefaultCamera", 0f);
		EngineHost.Frames(2, 0.1f);
		Assert.Equal(new Vector3(0, 8, -2), MainCamera.position);
		Assert.Equal("DefaultCamera", m_mission.Cameras.GetCurrentGameCamera().m_CameraName);
		m_mission.Cameras.ActivateGunCamera(false, 0f);
		EngineHost.Frames(2, 0.1f);
		Assert.Equal(new Vector3(0, 5, -10), MainCamera.position);
	}

	[Fact]
	public void ZoomResetsCentred()
	{
		EngineHost.Frame(0.1f);
		OffCenterProjection ocp = MainCamera.GetComponent<OffCenterProjection>();
		// The right edge at mid-height gives offsets (1,0). Offsets count from the screen centre
		// in half-screens: 960 of 960 pixels across, 0 pixels up.
		m_mission.Cameras.ZoomInOn(new Vector2(1920, 540), 3f, true);
		Assert.Equal(3f, ocp.Zoom);
		Assert.Equal(1f, ocp.XOfs);
		Assert.Equal(0f, ocp.YOfs);
		// Without the immediate flag, the zoom is expected to move toward 2 over frames and to be
		// within 0.1 of it after 1 s.
		m_mission.Cameras.ZoomInOn(new Vector2(1920, 0), 2f);
		EngineHost.Frames(10, 0.1f);
		Assert.InRange(ocp.Zoom, 2f, 2.1f);
		m_mission.Cameras.ZoomInOn(Vector2.zero, 0f, true);
		Assert.Equal(1f, ocp.Zoom);
		EngineHost.Frame(0.1f);
		Assert.Equal(new Vector2(0.5f, 0.5f), m_mission.Cameras.GetCurrentZoomPosition());
	}

	[Fact]
	public void AimRaysAndFrustumChecks()
	{
		AttackableObject enemy = Scene.Enemy("Boy", AttackableLockType.GroundTroop, new Vector3(0, 2, 30));
		EngineHost.Frames(2, 0.1f);
		Camera cam = m_mission.Cameras.GetMainCamera();
		Vector3 screen = cam.WorldToScreenPoint(enemy.transform.position);
		Vector3 hit;
		// The aim ray through the enemy's screen point is expected to hit one unit from its
		// centre, on the side facing the camera.
		Assert.True(m_mission.Cameras.RaycastAimPos(new Vector2(screen.x, screen.y), out hit));
		Assert.Equal(1f, Vector3.Distance(hit, enemy.transform.position), 3);
		Assert.True(hit.z < 30f);

		// A ray through the corner meets nothing and is expected to give a point 500 units out.
		m_mission.Cameras.RaycastAimPos(new Vector2(10, 10), out hit);
		Assert.Equal(500f, Vector3.Distance(cam.transform.position, hit), 0);

		Assert.False(m_mission.Cameras.FrustumCheck(new Vector3(0, 0, -50), 1f));
		// This point is 1 unit behind the camera at (0,5,-10), but with a radius of 2 it still
		// counts as visible.
		Assert.True(m_mission.Cameras.FrustumCheck(new Vector3(0, 5, -11), 2f));
		Assert.True(enemy.IsOnScreen());
	}

	[Fact]
	public void ZoomNarrowsTheViewAboutItsPoint()
	{
		EngineHost.Frames(2, 0.1f);
		Camera cam = m_mission.Cameras.GetMainCamera();
		Vector3 eye = cam.transform.position, centre = new Vector3(Screen.width / 2, Screen.height / 2);
		Vector3 point = cam.ScreenPointToRay(new Vector3(Screen.width * 0.75f, centre.y)).GetPoint(40f);
		AttackableObject edge = Scene.Enemy("Edge", AttackableLockType.GroundTroop, cam.ScreenPointToRay(new Vector3(100, centre.y)).GetPoint(40f));
		// The cross product of the aim direction as a unit vector with the offset to the point is
		// the point's distance from the aim ray.
		System.Func<float> aimMiss = () =>
		{
			Vector3 hit;
			m_mission.Cameras.RaycastAimPos(centre, out hit);
			return Vector3.Cross((hit - eye).normalized, point - eye).magnitude;
		};
		float unzoomed = aimMiss();

		// Zooming by 2 about the point at three-quarters width should bring the centre aim much
		// closer to that point.
		m_mission.Cameras.ZoomInOn(cam.WorldToScreenPoint(point), 2f, true);
		EngineHost.Frame(0.1f);
		Assert.True(aimMiss() < unzoomed * 0.6f);
		// The enemy at x=100 lies 1340 pixels left of the zoom point at x=1440. Doubling that
		// distance pushes it past the left edge.
		Assert.True(cam.WorldToScreenPoint(edge.transform.position).x < 0f);
	}
}
