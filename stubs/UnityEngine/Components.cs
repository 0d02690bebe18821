// Stand-in for Unity's scene components and assets that keep state without output (no pixels, no
// sound): only the members the game's scripts call.
namespace UnityEngine
{
	public class Sprite : Object { }
	public class AnimationClip : Object { }

	/// <summary>A clip's playback state on an Animation.</summary>
	public class AnimationState
	{
		public float time;
		public bool enabled;
	}

	/// <summary>Keeps its clips by name and their states.</summary>
	public class Animation : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<string, AnimationState> m_states = new System.Collections.Generic.Dictionary<string, AnimationState>();
		public bool isPlaying { get; private set; }

		public AnimationState this[string name] { get { AnimationState s; return m_states.TryGetValue(name, out s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName) { m_states[newName] = new AnimationState(); }
		public bool Play() { isPlaying = m_states.Count > 0; return isPlaying; }
		/// <summary>Poses the enabled states at their times (nothing to draw).</summary>
		public void Sample() { }
	}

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
		/// <summary>Nothing is simulated.</summary>
		public void Simulate(float t, bool withChildren, bool restart) { }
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
