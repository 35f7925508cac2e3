// Stand-in for UnityEngine.ExecuteInEditMode (Unity engine, not available here): editor-only marker, no effect here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
