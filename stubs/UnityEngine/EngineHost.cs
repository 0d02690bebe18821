// Stand-in for the Unity engine's player loop: the host's side of the engine. It keeps the scene's
// objects, runs the lifecycle messages by name through reflection, steps coroutines and runs one frame
// per Frame call. Not part of Unity's API: the example and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static List<GameObject> s_objects = new List<GameObject>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<Object> s_destroyQueue = new List<Object>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		/// <summary>What Application.internetReachability reports.</summary>
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>The folder on disk behind Application.persistentDataPath.</summary>
		public static string PersistentDataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "PersistentData");
		/// <summary>The touches and keys Input reports.</summary>
		public static readonly List<Touch> Touches = new List<Touch>();
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		public static bool TouchPressureSupported, StylusTouchSupported;
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		/// <summary>Stand-ins' own work for each frame (answers that arrive later), run after Update.</summary>
		public static event Action FrameCallbacks;
		/// <summary>Exceptions thrown by scripts during messages and coroutines (logged, as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Runs one frame of dt seconds: Start, Update, coroutines, LateUpdate, cameras' OnPreCull, end of frame, destroys.</summary>
		public static void Frame(float dt)
		{
			// No FixedUpdate or physics step is run, unlike Unity's loop, and every phase sees the
			// same dt.
			Time.Advance(dt);
			TriggerTracker.Step(LiveObjects());
			foreach (MonoBehaviour b in Behaviours())
				if (!b.m_started && b.m_onEnabled)
				{
					b.m_started = true;
					Call(b, "Start", null);
				}
			CallAll("Update", false);
			if (FrameCallbacks != null)
				FrameCallbacks();
			StepCoroutines(false);
			CallAll("LateUpdate", false);
			CallAll("OnPreCull", true);
			StepCoroutines(true);
			Object[] doomed = s_destroyQueue.ToArray();
			s_destroyQueue.Clear();
			foreach (Object obj in doomed)
				DestroyNow(obj);
			s_coroutines.RemoveAll(c => c.m_done);
		}

		/// <summary>The message on every started, enabled behaviour (or only those on a camera's object).</summary>
		static void CallAll(string message, bool cameras)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_started && b.m_onEnabled && (!cameras || b.GetComponent<Camera>() != null))
					Call(b, message, null);
		}

		public static void Frames(int count, float dt)
		{
			for (int i = 0; i < count; i++)
				Frame(dt);
		}

		/// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause on every active behaviour.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_onEnabled)
					Call(b, "OnApplicationPause", paused);
		}

		/// <summary>Empties the scene at once (no messages) and restarts the clock.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components)
					c.m_destroyed = true;
			}
			s_objects.Clear();
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			Exceptions.Clear();
			Touches.Clear();
			KeysDown.Clear();
			TouchPressureSupported = StylusTouchSupported = false;
			Time.Reset();
			TriggerTracker.Reset();
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>An asset object: outside the scene, it gets no messages until a copy is instantiated.</summary>
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_isPrefab = true;
			return go;
		}

		/// <summary>Sets an inspector field, public or private, as the scene would; returns the target.</summary>
		public static T Set<T>(T target, string field, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, Any | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, value);
					return target;
				}
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static GameObject[] LiveObjects()
		{
			return s_objects.FindAll(go => !go.m_destroyed && !go.transform.root.gameObject.m_isPrefab).ToArray();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour && !c.m_destroyed)
						list.Add((MonoBehaviour)c);
			return list;
		}

		/// <summary>Brings every behaviour under go in line with its object's state: Awake, OnEnable, OnDisable.</summary>
		internal static void Sync(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_destroyed)
					continue;
				if (!b.m_awoken && go.IsLive)
				{
					b.m_awoken = true;
					Call(b, "Awake", null);
				}
				bool want = b.m_awoken && b.m_enabled && go.IsLive && !b.m_destroyed;
				if (want && !b.m_onEnabled)
				{
					b.m_onEnabled = true;
					Call(b, "OnEnable", null);
				}
				else if (!want && b.m_onEnabled)
				{
					b.m_onEnabled = false;
					Call(b, "OnDisable", null);
				}
				if (!go.IsLive)
					b.StopAllCoroutines();
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				Sync(child.gameObject);
		}

		/// <summary>Calls a message by name (public or private, declared anywhere in the type's chain).</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				// Any message that returns an IEnumerator is run as a coroutine here, while Unity
				// does this only for some messages, such as Start, and not for Awake or Update.
				if (result is IEnumerator)
					StartCoroutine(b, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Any | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
			s_methods[key] = found;
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			owner.m_coroutines.RemoveAll(c => c.m_done);
			owner.m_coroutines.Add(co);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done)
					continue;
				if (co.m_owner.m_destroyed || !co.m_owner.gameObject.IsLive)
				{
					co.m_done = true;
					continue;
				}
				object w = co.m_wait;
				bool ready;
				if (w is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame || co.m_lastStepFrame >= Time.frameCount)
					ready = false;
				else if (w is WaitForSeconds)
					ready = Time.time >= co.m_waitStart + ((WaitForSeconds)w).m_seconds;
				else if (w is CustomYieldInstruction)
					ready = !((CustomYieldInstruction)w).keepWaiting;
				else
					ready = true;
				// A yielded Coroutine falls to the last case above, so the waiting routine resumes
				// on the next frame; Unity waits until the yielded coroutine has finished.
				if (ready)
					Step(co);
			}
		}

		static void Step(Coroutine co)
		{
			co.m_lastStepFrame = Time.frameCount;
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_done = true;
					return;
				}
				if (!more)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0)
						co.m_done = true;
					continue;
				}
				if (top.Current is IEnumerator)
				{
					co.m_stack.Push((IEnumerator)top.Current);
					continue;
				}
				co.m_wait = top.Current;
				co.m_waitStart = Time.time;
				return;
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj != null)
				s_destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyTree(go);
				if (go.transform.m_parent != null)
					go.transform.m_parent.m_children.Remove(go.transform);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				EndBehaviour(c);
				c.m_gameObject.m_components.Remove(c);
			}
			obj.m_destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				EndBehaviour(c);
			foreach (Transform child in go.transform.m_children.ToArray())
				DestroyTree(child.gameObject);
			foreach (Component c in go.m_components)
				c.m_destroyed = true;
			go.m_destroyed = true;
			s_objects.Remove(go);
		}

		static void EndBehaviour(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.m_destroyed)
				return;
			if (b.m_onEnabled)
			{
				b.m_onEnabled = false;
				Call(b, "OnDisable", null);
			}
			if (b.m_awoken)
				Call(b, "OnDestroy", null);
			b.StopAllCoroutines();
		}

		/// <summary>
		/// Instantiate: copies the object with its children and components, copying serialised fields
		/// (public or [SerializeField]) and pointing references inside the copied hierarchy at the copies.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(new ReferenceComparer());
			GameObject root = CloneStructure(src, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			root.name = src.name + "(Clone)";
			if (parent != null)
			{
				root.transform.m_parent = parent;
				parent.m_children.Add(root.transform);
			}
			if (position.HasValue)
				root.transform.position = position.Value;
			if (rotation.HasValue)
				root.transform.rotation = rotation.Value;
			Sync(root);
			return (Object)map[original];
		}

		static GameObject CloneStructure(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_activeSelf = src.m_activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			foreach (Component c in src.m_components)
			{
				if (c.m_destroyed)
					continue;
				Component copy;
				if (c == src.transform)
				{
					if (c is RectTransform)
						go.transform.ReplaceWith(new RectTransform());
					copy = go.transform;
					copy.m_gameObject = go;
				}
				else
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.m_gameObject = go;
					go.m_components.Add(copy);
				}
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children)
			{
				GameObject childCopy = CloneStructure(child.gameObject, map);
				childCopy.transform.m_parent = go.transform;
				go.transform.m_children.Add(childCopy.transform);
			}
			return go;
		}

		/// <summary>
		/// As Unity's serialiser leaves a new script: serialised fields (public or [SerializeField]) that
		/// are null hold an empty string, array or list, or a new instance of a serialisable class.
		/// </summary>
		internal static void FillSerializedFields(object target, int depth)
		{
			for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Any | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.GetValue(target) != null)
						continue;
					Type ft = f.FieldType;
					object value = null;
					if (ft == typeof(string))
						value = "";
					else if (ft.IsArray)
						value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						value = Activator.CreateInstance(ft);
					else if (depth > 0 && ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						value = Activator.CreateInstance(ft);
						FillSerializedFields(value, depth - 1);
					}
					if (value != null)
						f.SetValue(target, value);
				}
		}

		static readonly object Skip = new object();

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour))
					continue;
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Any | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (t == typeof(Transform) && (f.Name == "m_parent" || f.Name == "m_children")))
						continue;
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					object value = Copy(f.GetValue(from), map);
					if (value != Skip)
						f.SetValue(to, value);
				}
			}
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			object mapped;
			if (v is Object)
				return map.TryGetValue(v, out mapped) ? mapped : v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(Copy(a.GetValue(i), map), i);
				return a;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
					list.Add(Copy(item, map));
				return list;
			}
			if (type.IsSerializable && !(v is Delegate) && !(v is IDictionary))
			{
				object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, copy, map);
				return copy;
			}
			return Skip;
		}

		class ReferenceComparer : IEqualityComparer<object>
		{
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal readonly IEnumerator m_routine;
		internal object m_wait;
		internal float m_waitStart;
		internal int m_lastStepFrame;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
			m_stack.Push(routine);
		}
	}
}
