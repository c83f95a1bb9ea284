// The start: loads scene 0 ("Intro", the licence check) and runs the input script named as the
// argument, or standard input, until the game quits or the script ends.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		if (string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(Path.GetTempPath(), "cup-game-data");
		GameHost host = GameHost.Start("Intro", Console.Out, dataPath);
		TextReader script = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!host.HasQuit && (line = script.ReadLine()) != null) host.Run(line);
		// Once the script is over the game runs on by itself for a while, so a start with no
		// script still shows the licence check to its end.
		host.Run("wait 10");
		return 0;
	}
}
