// Stand-in for Unity's Android Java bridge (AndroidJavaClass/AndroidJavaObject): no Java runs; every
// call is recorded in Calls as "Class.method(args)".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> Calls = new List<string>();
		protected readonly string m_className;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_className = className;
		}

		protected void Record(string method, object[] args)
		{
			Calls.Add(m_className + "." + method + "(" + string.Join(", ", args) + ")");
		}

		public void Call(string methodName, params object[] args) { Record(methodName, args); }
		/// <summary>
		/// Unlike Unity, this returns no Java result, only a new object of this class cast to T, so
		/// any other T throws.
		/// </summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return (T)(object)new AndroidJavaObject(m_className);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
