// Stand-in for UnityEngine.AndroidJavaClass (Unity engine, not available here): a Java class handle; calls go to Handler, which the plug-in stand-ins set.
using System;

namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		// (className, method or field name, arguments; null for a field read) -> result
		public static Func<string, string, object[], object> Handler;

		public AndroidJavaClass(string className) : base(className) { }

		internal static object Dispatch(string className, string member, object[] args)
		{
			Func<string, string, object[], object> h = Handler;
			return h != null ? h(className, member, args) : null;
		}
	}
}
