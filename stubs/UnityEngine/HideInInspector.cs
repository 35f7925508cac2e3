// Stand-in for UnityEngine.HideInInspector (Unity engine, not available here): editor-only marker, no effect here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
