// A match against the computer, played the way a user plays it: splash, single player, pick the
// opponent, start, press-hold-release throws, the computer's turns, through to GameOver.
using System;
using UnityEngine;
using Xunit;

static class Match
{
	/// <summary>Splash, then single player: the opponent screen.</summary>
	internal const string ToOpponents = "wait 2\ntap 540 750\nwait 1.5\n";
	/// <summary>Start the shown opponent and skip the first-throw tutorial.</summary>
	internal const string StartAndSkip = "tap 870 1620\nwait 1.5\nalert Skip Tutorial\nwait 1\n";
	/// <summary>A throw aimed over the far wall: it misses everything.</summary>
	internal const string Miss = "press 540 300\nwait 0.2\nrelease\n";

	internal static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	internal static HumanPlayer Human { get { return Get<HumanPlayer>("RightPlayer1"); } }
	internal static AIPlayer Computer { get { return Get<AIPlayer>("LeftPlayer1"); } }
	internal static GameRules Rules { get { return Get<GameRules>("GameRules"); } }
	internal static BallController Ball { get { return Get<BallController>("Ball"); } }
	internal static string State { get { return Get<GameController>("GameControl").GetGameState(); } }
	internal static CupController Cup(string name) { return (CupController)GameObject.Find(name).GetComponentInChildren(typeof(CupController)); }

	/// <summary>Runs the game a tenth of a second at a time until the condition holds (or the time is up); returns what it printed.</summary>
	internal static string Until(Play play, Func<bool> done, float seconds = 60)
	{
		string output = "";
		for (float t = 0; t < seconds && !done(); t += 0.1f) output += play.Run("wait 0.1");
		return output;
	}

	/// <summary>Waits for the human's turn with the ball in hand.</summary>
	internal static string HumanCanThrow(Play play)
	{
		return Until(play, () => Human.IsTurn() && Human.CanThrow() && !Ball.IsThrown() && Camera.main.transform.position.z < -20) + play.Run("wait 0.6");
	}
}

public class MatchTests
{
	[Fact]
	public void AMatchAgainstCoreyIsLostThroughRebuttalToGameOverSavedAsPlayer1AndContinueReplaysHim()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("CPU Defeated 9", 1);
		string output = play.Run(Match.ToOpponents + "screen\ntap 40 960\nwait 0.2\nscreen\ntap 870 1620\nwait 1.5\nscreen");
		Assert.Contains("Vs. Sue", output);
		Assert.Contains("Warm Up Round", output);
		Assert.Contains("Vs. Corey", output);
		Assert.Contains("alert: Tutorial", output);
		output = play.Run("alert Skip Tutorial\nwait 1\nscreen");
		Assert.Contains("Press + Hold\nTo Begin Shot", output);
		Assert.Equal("Player1", Match.Human.GetName());
		Assert.Equal("Corey", Match.Computer.GetName());

		// The human misses every throw; Corey sinks every cup, then the human's rebuttal misses.
		int throws = 0;
		for (int turn = 0; turn < 40 && Match.State != "GameOver"; turn++)
		{
			if (Match.State == "Paused") { play.Run("wait 1.5\ntap 540 1371\nwait 1"); continue; }
			output += Match.Until(play, () => Match.State != "Playing" || Match.Human.IsTurn() && Match.Human.CanThrow() && !Match.Ball.IsThrown());
			if (Match.State == "Playing") { output += play.Run("wait 0.6\n" + Match.Miss + "wait 1"); throws++; }
		}
		output += play.Run("wait 1.5\nscreen");
		Assert.Equal("GameOver", Match.State);
		Assert.Contains("You Lose!", output);
		Assert.True(Match.Human.HasHadRebuttle());
		Assert.Equal(10, Match.Computer.GetCupsSank());
		Assert.InRange(throws, 6, 12);
		Assert.Equal(1, PlayerPrefs.GetInt("Player1 Games Played"));
		Assert.Equal(0, PlayerPrefs.GetInt("Player1 Games Won"));
		Assert.Equal(10, PlayerPrefs.GetInt("Player1 Last Computer VS"));
		Assert.Equal(0, PlayerPrefs.GetInt("Player1 Last Computer Win"));
		Assert.Equal(1, PlayerPrefs.GetInt("Corey Games Won"));
		Assert.Contains("Player1", Match.Get<DataController>("GameControl").GetNames());

		// Continue after a loss plays the same opponent again.
		play.Run("tap 652 1156\nwait 1.5");
		Assert.Equal("Playing", Match.State);
		Assert.Equal("Corey", Match.Computer.GetName());
		Assert.Equal(10, Match.Human.GetCupsLeft());
	}

	[Fact]
	public void TappingPauseOnOurThrowPausesWithoutThrowingAndAfterResumeAThrowFlies()
	{
		Play play = new Play();
		play.Run(Match.ToOpponents + Match.StartAndSkip);
		Match.HumanCanThrow(play);
		int shots = Match.Human.numOfShots;
		Assert.Contains("Set Game State to : Paused", play.Run("tap 100 60\nwait 1"));
		Assert.False(Match.Ball.IsThrown());
		Assert.Equal(shots, Match.Human.numOfShots);
		play.Run("wait 1\ntap 540 1371\nwait 1.5\n" + Match.Miss + "wait 0.1");
		Assert.Equal("Playing", Match.State);
		Assert.True(Match.Ball.IsThrown());
	}

	[Fact]
	public void ABouncedComputerBallOnOurEndIsSwattedByAPressOnItAndNotByOneFarFromIt()
	{
		Play play = new Play();
		play.Run(Match.ToOpponents + Match.StartAndSkip);
		Vector3 screen = Vector3.zero;
		for (int turn = 0; turn < 12 && screen == Vector3.zero; turn++)
		{
			Match.HumanCanThrow(play);
			play.Run(Match.Miss);
			Match.Until(play, () => !Match.Human.IsTurn() && Match.Ball.IsThrown());
			// Wait for the ball past its bounce, on our end (z < -8), well away from the throw spot's screen point (540, 1455).
			for (int i = 0; i < 250 && Match.Ball.IsThrown() && !Match.Ball.IsDone() && screen == Vector3.zero; i++)
			{
				play.Run("wait 0.02");
				Vector3 at = Camera.main.WorldToScreenPoint(Match.Ball.transform.position);
				if (Match.Ball.DidBounce() && Match.Ball.transform.position.z < -8.5f && Screen.height - at.y > 1580) screen = at;
			}
		}
		Assert.NotEqual(Vector3.zero, screen);
		play.Run("press 540 1455\nrelease");
		Assert.False(Match.Ball.WasSwatted());
		screen = Camera.main.WorldToScreenPoint(Match.Ball.transform.position);
		play.Run("press " + (int)screen.x + " " + (int)(Screen.height - screen.y) + "\nrelease");
		Assert.True(Match.Ball.WasSwatted());
	}
}
