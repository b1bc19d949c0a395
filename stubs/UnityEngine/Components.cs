// Stand-in for the Unity engine, which can't be had here: the components and services that the
// game's scripts call, keeping state only (no rendering or sound), plus time, input, levels
// and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shown;
		public Material material { get { return shown ?? (shown = new Material()); } set { shown = value; } }
	}

	public class TextMesh : Component
	{
		string shown = "";

		public string text
		{
			get { return shown; }
			set { bool changed = shown != value; shown = value; if (changed) Host.Changed(this); }
		}
	}

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		/// <summary>
		/// Stays true until Stop, since nothing plays out; Unity clears isPlaying itself when the
		/// clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Animation : Behaviour
	{
		public string played;
		/// <summary>
		/// Records the name and always returns true; Unity returns false when the clip can't be
		/// played.
		/// </summary>
		public bool Play() { played = ""; return true; }
		public bool Play(string animation) { played = animation; return true; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public Vector3 rndVelocity;
	}

	/// <summary>A plain perspective camera looking down its forward axis.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			// Takes the Camera of the first active object tagged MainCamera even if that camera is
			// disabled; Unity considers only enabled cameras.
			get { GameObject g = GameObject.FindWithTag("MainCamera"); return g ? g.camera : null; }
		}

		float Focal(float depth) { return (float)Math.Tan(fieldOfView * Math.PI / 360) * Math.Max(depth, 0.01f); }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			float half = Screen.height / 2f;
			return new Vector3(Screen.width / 2f + p.x / Focal(p.z) * half, half + p.y / Focal(p.z) * half, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float f = Focal(position.z), aspect = (float)Screen.width / Screen.height;
			return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2 * f * aspect, (position.y - 0.5f) * 2 * f, position.z));
		}
	}

	public static class Time
	{
		public static float time { get { return (float)World.time; } }
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Application
	{
		/// <summary>Hands the level to the host, which loads it at the end of the frame.</summary>
		public static void LoadLevel(int index) { World.pendingLevel = index; }
		public static void LoadLevel(string name) { World.pendingLevel = name; }
	}

	public static class Debug
	{
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum KeyCode { None = 0, Return = 13 }

	/// <summary>The devices' state, as the host sets it.</summary>
	public static class Input
	{
		public static Vector3 acceleration;
		public static bool GetKeyDown(KeyCode key) { return Host.KeysDown.Contains(key); }

		public static float GetAxisRaw(string axisName)
		{
			float value;
			// An axis the host never set reads 0 here; Unity throws an ArgumentException for an
			// axis not set up in its input settings.
			return Host.Axes.TryGetValue(axisName, out value) ? value : 0;
		}
	}

	/// <summary>Kept in the file that the environment variable PLAYERPREFS names (./playerprefs.txt by default), one key a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(Path))
					foreach (string line in File.ReadAllLines(Path))
					{
						string[] f = line.Split('\t');
						if (f.Length < 3) continue;
						string value = Uri.UnescapeDataString(f[2]);
						prefs[Uri.UnescapeDataString(f[0])] = f[1] == "i" ? int.Parse(value) : f[1] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
					}
				return prefs;
			}
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in prefs)
				lines.Add(Uri.EscapeDataString(p.Key) + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
					+ Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			// Rewrites the whole file on every Set; Unity writes preferences at quit or on
			// PlayerPrefs.Save.
			File.WriteAllLines(Path, lines);
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static string GetString(string key) { return Get(key, ""); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteAll()
		{
			prefs = new Dictionary<string, object>();
			File.Delete(Path);
		}
	}
}
