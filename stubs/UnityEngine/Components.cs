// Stand-in for Unity's scene components and assets that keep state without output (no pixels, no
// sound): only the members the game's scripts call.
namespace UnityEngine
{
	public class Sprite : Object { }
	public class Animation : Behaviour { }

	/// <summary>Keeps the triggers set on it, in order.</summary>
	public class Animator : Behaviour
	{
		public readonly System.Collections.Generic.List<string> triggers = new System.Collections.Generic.List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	/// <summary>Keeps its playing and emission state; emits nothing.</summary>
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool enableEmission = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
