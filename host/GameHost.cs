// The host's entry: loads a scene, then runs an input script against it frame by frame, writing
// what happens to the given writer. Program.Main always loads scene 0 (the licence check); tests
// and tries that begin behind it load "Game" through Start.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public sealed class GameHost
{
	float x, y;

	GameHost() { }

	public bool HasQuit { get { return Engine.quit; } }

	/// <summary>A fresh engine with its saved data under dataPath, the random source seeded, and the named scene loaded.</summary>
	public static GameHost Start(string scene, TextWriter output, string dataPath, int seed = 1)
	{
		Engine.output = output;
		Engine.Reset(dataPath, seed);
		Prime31.EtceteraAndroidManager.Clear();
		UnityEngine.Purchasing.UnityPurchasing.testPays = false;
		Engine.sceneNames = Scenes.Names;
		Engine.sceneBuilder = Scenes.Build;
		Engine.LoadScene(scene);
		return new GameHost();
	}

	/// <summary>Runs the commands of an input script, one a line, until they end or the game quits.</summary>
	public void Run(string script)
	{
		foreach (string raw in script.Split('\n'))
		{
			if (HasQuit) return;
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] p = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string rest = p.Length > 1 ? p[1].Trim() : "";
			try { Command(p[0], rest, line); }
			catch (FormatException) { Engine.Print("error", "bad command: " + line); }
			catch (IndexOutOfRangeException) { Engine.Print("error", "bad command: " + line); }
		}
	}

	void Command(string name, string rest, string line)
	{
			switch (name)
			{
				case "tap":
					Point(rest);
					Input.Set(x, y, true, true, false);
					Frames(1);
					Input.Set(x, y, false, false, true);
					Frames(1);
					break;
				case "press": Point(rest); Input.Set(x, y, true, true, false); Frames(1); break;
				case "move": Point(rest); Input.Move(x, y); Frames(1); break;
				case "release": Input.Set(x, y, false, false, true); Frames(1); break;
				case "wait": Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Engine.FrameTime)); break;
				case "alert":
					if (!Prime31.EtceteraAndroid.Press(rest)) Engine.Print("error", "no open alert has the button " + rest);
					Frames(1);
					break;
				case "screen":
					foreach (DrawnControl c in GUI.drawn) Engine.output.WriteLine("  " + c);
					break;
				case "quit": Application.Quit(); break;
				default: Engine.Print("error", "unknown command: " + line); break;
			}
	}

	void Point(string rest)
	{
		string[] xy = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		x = float.Parse(xy[0], CultureInfo.InvariantCulture);
		y = float.Parse(xy[1], CultureInfo.InvariantCulture);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
	}
}
