// Stand-in for Unity's core services (Time, Debug, Application, Screen, Resources), yield
// instructions and inspector attributes: only the members the game's scripts call.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			// Unlike Unity, deltaTime is not capped by a maximumDeltaTime, so one long dt reaches
			// the scripts whole.
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = time = unscaledDeltaTime = unscaledTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum LogType { Error, Warning, Log, Exception }

	public static class Debug
	{
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine("[" + type + "] " + text);
			// Handlers of logMessageReceived get an empty stack trace here, where Unity passes the
			// call's stack trace.
			Application.Raise(text, type);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception e)
		{
			EngineHost.Exceptions.Add(e);
			Write(LogType.Exception, e);
		}
	}

	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Russian = 30, Spanish = 34 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		/// <summary>Every Debug message, as Unity raises it.</summary>
		public static event LogCallback logMessageReceived;
		internal static void Raise(string text, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler != null)
				handler(text, "", type);
		}

		public static SystemLanguage systemLanguage { get { return EngineHost.SystemLanguage; } }
		/// <summary>Recorded; the host decides when to stop.</summary>
		public static void Quit() { }
		public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; } }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, settable fields here, while Unity's Screen.width and Screen.height are
		/// read-only properties that report the window's size.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
		public static float dpi = 326f;
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
	}

	/// <summary>Loads from the Resources folder copied beside the program (any file extension).</summary>
	public static class Resources
	{
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				return FromFile(file, type);
			return null;
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// <summary>Every resource in a folder, by file name order.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Folder, path);
			if (!Directory.Exists(dir))
				return new T[0];
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			// A file whose asset is not a T gives a null entry in this array, while Unity's
			// LoadAll<T> leaves such assets out.
			return Array.ConvertAll(files, f => (T)FromFile(f, typeof(T)));
		}

		/// <summary>
		/// A ".font" file is a (blank) TextMeshPro font, a ".png" file a (blank) texture; any other
		/// file is a TextAsset.
		/// </summary>
		static Object FromFile(string file, Type type)
		{
			Object asset;
			if (Path.GetExtension(file) == ".font")
				asset = ScriptableObject.CreateInstance<TMPro.TextMeshProFont>();
			else if (Path.GetExtension(file) == ".png")
				asset = new Texture2D();
			else
				asset = new TextAsset(File.ReadAllBytes(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			return type.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}

namespace UnityEngine.Assertions
{
	/// <summary>Unity's assertions (no script calls one).</summary>
	public static class Assert { }
}

namespace UnityEngine
{
	/// <summary>The device's identity, as the host sets it.</summary>
	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string here, while Unity reports an identifier for the device it runs on.
		/// </summary>
		public static string deviceUniqueIdentifier = "headless-device-0001";
		public static string deviceName = "Headless";
	}
}
