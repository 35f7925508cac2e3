// Stand-in for UnityEngine.AndroidJavaObject (Unity engine, not available here): a Java object handle; every call and field read goes to
// AndroidJavaClass.Handler(className, member, args) (args is null for a field read); with no handler the result is default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { AndroidJavaClass.Dispatch(className, methodName, args ?? new object[0]); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(AndroidJavaClass.Dispatch(className, methodName, args ?? new object[0])); }
		public void CallStatic(string methodName, params object[] args) { AndroidJavaClass.Dispatch(className, methodName, args ?? new object[0]); }
		public T CallStatic<T>(string methodName, params object[] args) { return As<T>(AndroidJavaClass.Dispatch(className, methodName, args ?? new object[0])); }
		public T Get<T>(string fieldName) { return As<T>(AndroidJavaClass.Dispatch(className, fieldName, null)); }
		public T GetStatic<T>(string fieldName) { return As<T>(AndroidJavaClass.Dispatch(className, fieldName, null)); }
		public void Dispose() { }

		static T As<T>(object value)
		{
			if (value is T t) return t;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T))) return (T)Convert.ChangeType(value, typeof(T));
			return default(T);
		}
	}
}
