using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Sorts a list in place by named fields or properties of its elements, written like an SQL ORDER BY:
/// "sortAvailable DESC, sortPriority" sorts by sortAvailable descending, then sortPriority ascending.
/// The sort is stable, so equal elements keep their order.
/// </summary>
public static class CollectionSort<T> {
	public static void Sort(List<T> list, string condition) {
		if (list == null || list.Count < 2 || string.IsNullOrEmpty(condition)) return;
		IOrderedEnumerable<T> ordered = null;
		foreach (string part in condition.Split(',')) {
			string[] words = part.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			bool desc = words.Length > 1 && words[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
			Func<T, object> key = Getter(words[0]);
			if (ordered == null) {
				ordered = desc ? list.OrderByDescending(key, Comparer<object>.Default) : list.OrderBy(key, Comparer<object>.Default);
			} else {
				ordered = desc ? ordered.ThenByDescending(key, Comparer<object>.Default) : ordered.ThenBy(key, Comparer<object>.Default);
			}
		}
		if (ordered == null) return;
		List<T> sorted = ordered.ToList();
		list.Clear();
		list.AddRange(sorted);
	}

	private static Func<T, object> Getter(string member) {
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		PropertyInfo prop = typeof(T).GetProperty(member, flags);
		if (prop != null) return (T o) => prop.GetValue(o, null);
		FieldInfo field = typeof(T).GetField(member, flags);
		if (field != null) return (T o) => field.GetValue(o);
		throw new ArgumentException("CollectionSort: " + typeof(T).Name + " has no member " + member);
	}
}
