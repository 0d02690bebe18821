// Stand-in for Unity's input: the touches, keys and touch abilities the host sets (EngineHost.Touches,
// KeysDown, TouchPressureSupported, StylusTouchSupported); there is no device.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum TouchType { Direct, Stylus }
	public enum KeyCode { Alpha0 = 48, Alpha1 = 49 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public TouchType type;
		public float pressure;
		public float maximumPossiblePressure;
	}

	public static class Input
	{
		public static Touch[] touches { get { return EngineHost.Touches.ToArray(); } }
		public static int touchCount { get { return EngineHost.Touches.Count; } }
		public static bool GetKey(KeyCode key) { return EngineHost.KeysDown.Contains(key); }
		public static bool touchPressureSupported { get { return EngineHost.TouchPressureSupported; } }
		public static bool stylusTouchSupported { get { return EngineHost.StylusTouchSupported; } }
	}
}
