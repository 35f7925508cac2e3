// Not part of Unity's API: Instantiate's field copy. Game scripts get Unity's serialization rules (public or [SerializeField] fields,
// arrays/lists and [Serializable] classes copied deeply, references into the cloned hierarchy remapped); stand-in components copy all fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class InstanceCopier
	{
		static readonly Assembly stubs = typeof(Object).Assembly;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Component NewInstance(Type t)
		{
			try { return (Component)Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return (Component)RuntimeHelpers.GetUninitializedObject(t); }
		}

		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).SetEnabledSilently(b.enabled);
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyDeclared(t, src, dst, map, 0);
		}

		static void CopyDeclared(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			bool standIn = t.Assembly == stubs;
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				if (f.IsLiteral) continue;
				if (!standIn && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
				object copy;
				if (CopyValue(f.GetValue(src), standIn, map, depth, out copy)) f.SetValue(dst, copy);
			}
		}

		static bool CopyValue(object v, bool standIn, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = v;
			// Every value type is copied whole here, including structs Unity would not serialize
			// (no [Serializable]); Unity leaves such fields at their initial value in the clone.
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { Object mapped; if (map.TryGetValue(o, out mapped)) copy = mapped; return true; }
			if (depth > 8) return standIn;
			Type type = v.GetType();
			if (v is Array arr && arr.Rank == 1)
			{
				Array a = Array.CreateInstance(type.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) { object e; if (CopyValue(arr.GetValue(i), standIn, map, depth + 1, out e)) a.SetValue(e, i); }
				copy = a;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v) { object e; if (CopyValue(item, standIn, map, depth + 1, out e)) list.Add(e); }
				copy = list;
				return true;
			}
			if (type.IsSerializable && type.Namespace != "System" && !typeof(Delegate).IsAssignableFrom(type) && !(v is IEnumerable))
			{
				object c = RuntimeHelpers.GetUninitializedObject(type);
				try { c = Activator.CreateInstance(type, true); } catch (MissingMethodException) { }
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType) CopyDeclared(t, v, c, map, depth + 1);
				copy = c;
				return true;
			}
			return standIn;
		}
	}
}
