// Test helper: a fresh "Game" scene behind the licence check (the host's entry), with its own
// saved data, and what it printed.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play
{
	public readonly StringWriter Output = new StringWriter();
	public readonly GameHost Host;
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "cup-game-test-" + Guid.NewGuid().ToString("N"));

	public Play(string scene = "Game") { Host = GameHost.Start(scene, Output, DataPath); }

	/// <summary>Runs the script and returns what it printed.</summary>
	public string Run(string script)
	{
		int from = Output.GetStringBuilder().Length;
		Host.Run(script);
		return Output.ToString().Substring(from);
	}
}
