// Stand-in for the Unity engine, which can't be had here: the one entry for the host (the
// example and the tests), which plays the engine's part: it builds levels, steps the world and
// feeds input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Builds a level's objects (an int or a name, as Application.LoadLevel was given it).</summary>
		public static Action<object> LevelLoader;
		public static object Level;
		/// <summary>Raised when a TextMesh's text changes.</summary>
		public static event Action<TextMesh> TextChanged;
		/// <summary>The texts that GUI Label and Box calls showed in the last OnGUI pass.</summary>
		public static List<string> GuiShown = new List<string>();
		public static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		public static Dictionary<string, float> Axes = new Dictionary<string, float>();
		internal static Dictionary<string, string> typed = new Dictionary<string, string>();
		internal static List<string> pressed = new List<string>();

		/// <summary>Clears the world and builds the level as a scene load: what LevelLoader makes gets Awake and OnEnable once it returns, Start before its first Update.</summary>
		public static void LoadLevel(object level)
		{
			Clear();
			Level = level;
			World.suspended++;
			try { LevelLoader(level); }
			finally { World.suspended--; }
			foreach (GameObject g in World.objects.ToArray()) World.Refresh(g);
		}

		public static void Step(float seconds) { World.Step(seconds); }

		public static void Clear()
		{
			World.Clear();
			typed.Clear();
			pressed.Clear();
		}

		/// <summary>Takes obj's object, with its children, out of the scene as an asset: never updated or found, copied into the scene by Instantiate.</summary>
		public static T Prefab<T>(T obj) where T : Object
		{
			GameObject root = obj is Component ? (obj as Component).gameObject : obj as GameObject;
			foreach (GameObject g in World.Tree(root))
			{
				g.asset = true;
				World.objects.Remove(g);
			}
			return obj;
		}

		/// <summary>The next TextField or PasswordField drawn after a Label with this text returns text.</summary>
		public static void Type(string label, string text) { typed[Key(label)] = text; }

		/// <summary>The next GUI Button with this text returns true, once.</summary>
		public static void Press(string button) { pressed.Add(button); }

		internal static string Key(string label) { return label.Trim().TrimEnd(':').Trim(); }

		internal static void Changed(TextMesh mesh)
		{
			if (TextChanged != null) TextChanged(mesh);
		}
	}
}
