// Stand-in for the Unity engine: a Java object on Android; this is not an Android build, so it answers nothing.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Nothing<T>(); }
		public T GetStatic<T>(string fieldName) { return Nothing<T>(); }
		static T Nothing<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }
		public void Dispose() { }
	}
}
