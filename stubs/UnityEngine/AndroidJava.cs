// Stand-in for the Unity engine's Java bridge: calls on a Java class are handed to the stand-in of the Java side (stubs/Android).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public void CallStatic(string methodName, params object[] args) { Android.JavaSide.CallStatic(className, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args)
		{
			var r = Android.JavaSide.CallStatic(className, methodName, args);
			return r == null ? default(T) : (T)r;
		}
	}
}
