// Stand-in for the engine's scripting runtime (UnityScript.Lang), which can't be had here: the
// helpers that the scripts converted from UnityScript call.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable array of any values.</summary>
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public void Add(object value) { items.Add(value); }
		public void Push(object value) { items.Add(value); }
		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

		public static explicit operator Array(UnityEngine.Component[] components)
		{
			Array array = new Array();
			foreach (UnityEngine.Component c in components) array.Add(c);
			return array;
		}
	}

	public static class UnityBuiltins
	{
		/// <summary>The leading whole number of s, as JavaScript reads it; 0 when there is none.</summary>
		public static int parseInt(string s)
		{
			s = (s ?? "").Trim();
			int end = s.StartsWith("-") || s.StartsWith("+") ? 1 : 0;
			while (end < s.Length && char.IsDigit(s[end])) end++;
			int value;
			return int.TryParse(s.Substring(0, end), out value) ? value : 0;
		}
	}
}
