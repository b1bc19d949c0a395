// Stand-in for the Unity engine's immediate GUI, which can't be had here: nothing is drawn.
// Labels and boxes keep what they show (Host.GuiShown); text fields return what the host typed
// after a label; a button returns true once after the host pressed it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		/// <summary>
		/// Ignores the name and gives a blank style; Unity looks the name up in the current
		/// GUI.skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public class GUISkin : Object { }

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static GUISkin skin;
		static string lastLabel = "";

		internal static void BeginPass() { Host.GuiShown = new List<string>(); }

		internal static void Show(string text)
		{
			Host.GuiShown.Add(text);
			lastLabel = text;
		}

		internal static string Field(string text)
		{
			string typed;
			if (!Host.typed.TryGetValue(Host.Key(lastLabel), out typed)) return text;
			Host.typed.Remove(Host.Key(lastLabel));
			return typed;
		}

		internal static bool Clicked(string text) { return Host.pressed.Remove(text); }

		public static void Box(Rect position, string text) { Show(text); }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Show(text); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Show(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
		public static string PasswordField(string password, char maskChar, int maxLength, params GUILayoutOption[] options) { return GUI.Field(password); }
		/// <summary>
		/// Returns value unchanged, as nothing here can drag the slider.
		/// </summary>
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
	}
}
