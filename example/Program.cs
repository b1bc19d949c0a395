using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. Plays the intro until Tommy has launched (3 s), skips it
/// to the menu, applies the command line's input a few frames apart (click:NAME,
/// send:OBJECT.MESSAGE, type:LABEL=TEXT, press:TEXT), holds the player's gas and fire in the
/// race and runs frames of 1/30 s until the race results show or 300 s have passed; a run that
/// starts no race ends a few seconds after its last input. Prints each
/// text as it changes (per-frame texts at most once a second, the race timer every 10 s) and the
/// GUI's labels as they change.
/// </summary>
public static class Program
{
	const float Frame = 1 / 30f;
	const float MaxTime = 300;
	/// <summary>How long a run that starts no race goes on after its last input, for the score server's answers.</summary>
	const float Linger = 5;
	static readonly string[] resultNames = { "kills", "deaths", "place", "bonus gems", "gems", "multiplier", "race total", "total gems", "time" };

	class Shown
	{
		public string pending;
		public float changed = -99, printed = -99;
	}

	static Dictionary<TextMesh, Shown> shown = new Dictionary<TextMesh, Shown>();
	static float now;
	static string results;

	public static void Main(string[] args)
	{
		Host.LevelLoader = level =>
		{
			Flush(true);
			shown.Clear();
			Console.WriteLine("== level " + level);
			Scenes.Load(level);
		};
		Host.TextChanged += Changed;
		Host.LoadLevel("Intro");
		GameObject tommy = GameObject.Find("Tommy");
		for (; now < 3; now += Frame) Host.Step(Frame);
		Console.WriteLine("Tommy has risen " + tommy.transform.position.y.ToString("0.00") + " (skipping the intro)");
		GameObject.Find("Skip").SendMessage("load");
		bool raced = false;
		int next = 0;
		float end = MaxTime;
		string gui = "";
		GameObject[] locksSeen = null, locksShown = null;
		for (int frame = 1; now < end; frame++)
		{
			if (frame >= 9 && frame % 10 == 9 && next < args.Length) Apply(args[next++]);
			if (Scenes.Gas)
			{
				Scenes.Gas.tapCount = 1;
				Scenes.Fire.tapCount = 1;
			}
			Host.Step(Frame);
			now += Frame;
			// The menu and the results run in real time, so that the score server's answers arrive.
			if (Scenes.Level == 0 || results != null) System.Threading.Thread.Sleep((int)(Frame * 1000));
			// The menu's tracks set their locks in Start, so the line waits for the menu's first frame.
			if (Scenes.Level == 0 && Scenes.Locks == locksSeen && locksSeen != locksShown)
			{
				locksShown = locksSeen;
				string open = "track1";
				for (int i = 0; i < locksShown.Length; i++)
					if (!locksShown[i].activeInHierarchy) open += ", track" + (i + 2);
				Console.WriteLine("Open tracks: " + open);
			}
			locksSeen = Scenes.Locks;
			string guiNow = string.Join(" | ", Host.GuiShown.ConvertAll(s => s.Trim() == "" ? "(empty)" : s.Trim()));
			if (guiNow != gui) Console.WriteLine("GUI: " + (guiNow == "" ? "(none)" : guiNow));
			gui = guiNow;
			Flush(false);
			raced |= Scenes.Level == 2;
			if (!raced && next == args.Length && end == MaxTime) end = now + Linger;
			if (raced && results == null) end = MaxTime;
			if (results != null && end == MaxTime) end = now + 1;
			if (Scenes.Tutorial && Scenes.Tutorial.activeInHierarchy)
			{
				Console.WriteLine("(the tutorial shows: closing it, as its button does, loads the race again)");
				Host.LoadLevel(2);
			}
		}
		Flush(true);
		if (results == null)
		{
			Console.WriteLine(raced ? "No race results after " + MaxTime + " s." : "No race started.");
			return;
		}
		Console.WriteLine("Race results:");
		string[] lines = results.Split('\n');
		for (int i = 0; i < lines.Length; i++)
			Console.WriteLine("  " + (i < resultNames.Length ? resultNames[i] + ": " : "") + lines[i].Trim());
	}

	static void Apply(string command)
	{
		Console.WriteLine("> " + command);
		int colon = command.IndexOf(':');
		string kind = colon < 0 ? command : command.Substring(0, colon);
		string value = colon < 0 ? "" : command.Substring(colon + 1);
		if (kind == "click" || (kind == "send" && value.Contains(".")))
		{
			string message = "OnMouseDown";
			if (kind == "send")
			{
				message = value.Substring(value.LastIndexOf('.') + 1);
				value = value.Substring(0, value.LastIndexOf('.'));
			}
			GameObject target = GameObject.Find(value);
			if (target) target.SendMessage(message);
			else Console.WriteLine("no active object named " + value);
		}
		else if (kind == "type" && value.Contains("="))
			Host.Type(value.Substring(0, value.IndexOf('=')), value.Substring(value.IndexOf('=') + 1));
		else if (kind == "press")
			Host.Press(value);
		else
			Console.WriteLine("unknown input " + command + " (click:NAME, send:OBJECT.MESSAGE, type:LABEL=TEXT, press:TEXT)");
	}

	/// <summary>Prints a text at once, unless it changes every frame: then at most once a second (the timer every 10 s).</summary>
	static void Changed(TextMesh mesh)
	{
		if (mesh.name == "ResultsValues")
		{
			if (mesh.text != "") results = mesh.text;
			return;
		}
		Shown s;
		if (!shown.TryGetValue(mesh, out s)) shown[mesh] = s = new Shown();
		bool everyFrame = now - s.changed < 0.1f;
		s.changed = now;
		s.pending = mesh.text;
		if (!everyFrame || now - s.printed >= Gap(mesh)) Print(mesh, s);
	}

	static void Flush(bool all)
	{
		foreach (KeyValuePair<TextMesh, Shown> pair in shown)
			if (pair.Value.pending != null && (all || now - pair.Value.printed >= Gap(pair.Key))) Print(pair.Key, pair.Value);
	}

	static float Gap(TextMesh mesh)
	{
		return mesh.name == "TimeDisplay" ? 10 : 1;
	}

	static void Print(TextMesh mesh, Shown s)
	{
		Transform root = mesh.transform.root;
		string name = root.tag == "Player" && root != mesh.transform ? root.name + "/" + mesh.name : mesh.name;
		Console.WriteLine(name + ": " + s.pending.Replace("\n", " / "));
		s.printed = now;
		s.pending = null;
	}
}
