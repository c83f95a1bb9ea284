// Tournament mode: the waiting screen and the tournament branches of the rules, against the bridge
// stand-in. Matches begin at MenuGameOver's "Play Multiplayer" button; the human's throws go through
// the protocol's own throw message, dropped onto a cup (a hit) or off the table (a miss), two a turn
// (the last cup or, in a rebuttal, a miss ends it sooner), and the opponent's hits on our cups are
// sunk with the cups' own Sink, as its device would report them.
using UnityEngine;
using Xunit;

public class TournamentTests
{
	static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static bool Sunk(string cup) { return Find<CupController>(cup + "/Beer").IsSank(); }

	static Play PlayMultiplayer()
	{
		Play play = new Play();
		play.Run("wait 2");
		Find<MenuGameOver>("GameOver").alertButtonClicked("Play Multiplayer");
		play.Run("wait 2");
		return play;
	}

	static string Throw(Play play, Vector3 from)
	{
		Find<GameRules>("GameRules").GetCurrentProtocol().MessageThrowBall("RightPlayer1", Vector3.zero, from, Time.timeSinceLevelLoad);
		return play.Run("wait 5");
	}
	static string Hit(Play play, string cup) { return Throw(play, GameObject.Find(cup + "/Beer").transform.position + Vector3.up); }
	static string Miss(Play play) { return Throw(play, new Vector3(5, 3, 0)); }

	/// <summary>Hits each of our targets still standing, one throw each (a turn ends every second throw).</summary>
	static string HitAll(Play play)
	{
		string output = "";
		for (int i = 0; i < 10; i++)
			if (!Sunk("LeftCup" + i)) output += Hit(play, "LeftCup" + i);
		return output;
	}

	/// <summary>The opponent clears our side, then our turn ends on two misses and the continue comes back.</summary>
	static string OpponentClearsOurCups(Play play)
	{
		for (int i = 0; i < 10; i++) Find<CupController>("RightCup" + i + "/Beer").Sink();
		return Miss(play) + Miss(play);
	}

	[Fact]
	public void PlayMultiplayerStartsAMatchAgainstTheTournamentOpponent()
	{
		Play play = new Play();
		play.Run("wait 2");
		Find<MenuGameOver>("GameOver").alertButtonClicked("Play Multiplayer");
		string output = play.Run("wait 2\nscreen");
		Assert.Contains("Skillz - Start New Match - " + SkillzBridge.TourneyName, output);
		Assert.Contains("Label 730 144 350 66 Vs: " + SkillzBridge.OpponentName, output);
		Assert.Equal("Playing", Find<GameController>("GameControl").GetGameState());
		Assert.True(Find<Player>("RightPlayer1").IsTurn());
	}

	[Fact]
	public void TurnsSaveTheMatchAndTheContinueRebuildsCupsReracksAndBloodAlcohol()
	{
		Play play = PlayMultiplayer();
		Find<CupController>("RightCup4/Beer").Sink();
		Find<CupController>("RightCup5/Beer").Sink();
		// A turn is two throws: a hit on the first keeps the turn and counts once.
		string output = Hit(play, "LeftCup0");
		Assert.DoesNotContain("SkillzWaiting", output);
		Assert.True(Find<Player>("RightPlayer1").IsTurn());
		Assert.Equal(1, PlayerPrefs.GetInt("cupsSunkSkillz"));
		output = Hit(play, "LeftCup1") + Hit(play, "LeftCup2") + Hit(play, "LeftCup3");
		Assert.Contains("Set Game State to : SkillzWaiting", output);
		Assert.Contains("Skillz - Continued Match", output);
		Assert.True(Sunk("LeftCup3") && Sunk("RightCup5") && !Sunk("LeftCup4"));
		// Two of our cups lost: 2 × 0.015, on the camera's player and in its fog.
		Assert.Equal(0.03f, Find<Player>("RightPlayer1").GetBloodAlcoholContent(), 3);
		Assert.Equal(0.003f, RenderSettings.fogDensity, 4);
		// Four sunk: a rerack to six is offered.
		Assert.Equal("true", PlayerPrefs.GetString("canRerack"));
		Assert.Equal(6, PlayerPrefs.GetInt("rerackPos"));
		output = play.Run("wait 1.5\nscreen");
		Assert.Contains("Button 930 200 160 150 rerackTexture", output);
		output = play.Run("tap 1000 275\nwait 0.5") + Hit(play, "LeftCup4") + Miss(play) + play.Run("wait 1.5\nscreen");
		// A hit then a miss ends the turn: the rerack is saved and replayed at the continue, and not offered again.
		Assert.Contains("Player 1 RERACK: 4 | 6", output);
		Assert.Equal("6", PlayerPrefs.GetString("rerack"));
		Assert.Equal("false", PlayerPrefs.GetString("canRerack"));
		Assert.DoesNotContain("rerackTexture", output);
		Assert.Equal(5, PlayerPrefs.GetInt("cupsSunkSkillz"));
	}

	[Fact]
	public void TheGameDataRoundTrip()
	{
		Play play = PlayMultiplayer();
		Find<CupController>("RightCup4/Beer").Sink();
		PlayerPrefs.SetString("OPrerack", "6");
		string output = Hit(play, "LeftCup2") + Miss(play);
		// Written at the turn's end: seed, overtime marker, our rerack, the cups we sank, the
		// opponent's rerack, the cups it sank.
		Assert.Contains("GD: 0!!!!!!!!!LeftCup2XXX!!!6!!!RightCup4XXX", output);
		// Read back at the continue as the opponent's device sends it.
		Assert.Contains("GAMEDATA CONTINUE GAME (SKILZWAIT): 0!!!!!!6!!!Cup4XXX!!!!!!Cup2XXX", output);
		Assert.True(Sunk("LeftCup2") && Sunk("RightCup4"));
		Assert.Equal("6", PlayerPrefs.GetString("OPrerack"));
		Assert.Equal("", PlayerPrefs.GetString("rerack"));
		Assert.Equal(0.015f, PlayerPrefs.GetFloat("skillzBloodAlcoholContent"), 3);
		Assert.Equal(1, PlayerPrefs.GetInt("cupsSunkSkillz"));
		Assert.Equal(0, PlayerPrefs.GetInt("SkillzRebuttle"));
	}

	[Fact]
	public void SinkingAllTenCupsHandsTheOpponentItsRebuttalAndItsMissIsOurWin()
	{
		Play play = PlayMultiplayer();
		string output = HitAll(play) + play.Run("wait 1.5");
		Assert.Contains("alert: Nailed it! |  Great Job, but you havn't won just yet... " + SkillzBridge.OpponentName + " can still force an overtime", output);
		Assert.DoesNotContain("You Rock!", output);
		Assert.Equal(10, PlayerPrefs.GetInt("cupsSunkSkillz"));
		Assert.Contains("log: Tournament match over, result 1", output);
		Assert.Equal("Splash", Find<GameController>("GameControl").GetGameState());
	}

	[Fact]
	public void RebuttalsForceOvertimesUntilTripleOvertimeEndsInATie()
	{
		Play play = PlayMultiplayer();
		string[] forced = { "Forced Overtime!", "Forced Double Overtime!", "Forced Triple Overtime!" };
		string[] markers = { "0", "1", "2" };
		string[] overtime = { "Overtime!", "Double Overtime!", "Triple Overtime!" };
		string[] letters = { "A", "B", "C" };
		string output;
		for (int level = 0; level < 3; level++)
		{
			output = OpponentClearsOurCups(play);
			Assert.Contains("alert: Rebuttal! | " + SkillzBridge.OpponentName + " has hit all of thier cups!", output);
			output = HitAll(play);
			Assert.Contains("alert: " + forced[level] + " |", output);
			Assert.Contains("NEW GD: 0!!!" + markers[level] + "!!!", output);
			// The opponent's device sets the round up: its alert is not ours.
			Assert.DoesNotContain("alert: " + overtime[level] + " |", output);
			Assert.StartsWith("0!!!" + letters[level] + "!!!3!!!", PlayerPrefs.GetString("GameData"));
			// Three cups a side: seven sunk on each.
			Assert.True(Sunk("LeftCup6") && !Sunk("LeftCup7") && Sunk("RightCup6") && !Sunk("RightCup7"));
		}
		// Triple overtime starts at 0.17, plus 0.015 for each of the seven cups.
		Assert.Equal(0.275f, PlayerPrefs.GetFloat("skillzBloodAlcoholContent"), 3);
		output = OpponentClearsOurCups(play) + HitAll(play);
		Assert.Contains("Skillz - Ends In Tie", output);
		Assert.Contains("log: Tournament match over, result 2", output);
		Assert.Equal("Splash", Find<GameController>("GameControl").GetGameState());
	}

	[Fact]
	public void ClearingOurCupsInTripleOvertimeLeavesATieToTheOpponentsRebuttal()
	{
		Play play = PlayMultiplayer();
		// The opponent's device forced triple overtime: its marker rides back with our turn.
		PlayerPrefs.SetString("GameData", "0!!!2!!!");
		string output = Miss(play) + Miss(play);
		Assert.Contains("alert: Triple Overtime! |", output);
		output = HitAll(play);
		Assert.Contains("alert: You Rock! |  So It's All up to " + SkillzBridge.OpponentName + " now...", output);
		Assert.DoesNotContain("Nailed it!", output);
	}

	[Fact]
	public void AMissedRebuttalShotLosesAndTheExitReturnsToTheSplash()
	{
		Play play = PlayMultiplayer();
		OpponentClearsOurCups(play);
		string output = Hit(play, "LeftCup0") + Miss(play) + play.Run("wait 1.5\nscreen");
		Assert.Contains("Skillz - Lost Game", output);
		Assert.Contains("log: Tournament match over, result 0", output);
		Assert.Contains("BEGIN SKILLZ EXIT", output);
		Assert.Contains("Button 297 677 486 154 singlePlayerTexture", output);
		Assert.Equal(0, Find<GameRules>("GameRules").getAiPlayer());
		Assert.Equal(0, PlayerPrefs.GetInt("skillz"));
		Assert.Equal(0, PlayerPrefs.GetInt("GameOver"));
	}

	[Fact]
	public void PauseAbortEndsTheMatch()
	{
		Play play = PlayMultiplayer();
		string output = play.Run("wait 1.5\ntap 144 67\nwait 1.5\nscreen");
		Assert.Contains("Button 297 1140 486 154 abortTexture", output);
		output = play.Run("tap 540 1217\nwait 1.5\nscreen");
		Assert.Contains("log: Tournament match aborted", output);
		Assert.Contains("Button 297 677 486 154 singlePlayerTexture", output);
		Assert.Equal(0, PlayerPrefs.GetInt("skillz"));
		Assert.Equal(0, PlayerPrefs.GetInt("AbortSkillzGame"));
	}

	[Fact]
	public void AReplayRequestIsAnsweredAndItsOkShowsTheBackButton()
	{
		Play play = new Play();
		play.Run("wait 2");
		// The service keeps the player in its own screens: nothing starts yet.
		Find<SkillzBridge>("SkillzObject").enabled = false;
		Find<MenuGameOver>("GameOver").alertButtonClicked("Play Multiplayer");
		SkillzBridge.AskReplay();
		string output = play.Run("wait 1.5\nscreen");
		Assert.Contains("alert: Skillz Reply | Replay is currently not available. | [ OK ]", output);
		Assert.DoesNotContain("exitTexture", output);
		output = play.Run("alert OK\nwait 1.5\nscreen");
		Assert.Contains("exitTexture", output);
		play.Run("tap 540 1000\nwait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("reviewOver"));
	}
}
