// Stand-in for UnityEngine.AddComponentMenu (Unity engine, not available here): editor-only menu path, no effect here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
