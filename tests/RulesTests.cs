// The rules a match rests on: turns and shots, rebuttal and overtime, scores and unlocks,
// re-racks, the bounce-shot removal, the computer's power table, and the physics under a throw.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RulesTests
{
	/// <summary>
	/// Runs the opponent-screen steps and then the start-and-skip steps as one script; callers that
	/// ignore the returned Play still rely on the host it started.
	/// </summary>
	static Play StartAgainstSue()
	{
		Play play = new Play();
		play.Run(Match.ToOpponents + Match.StartAndSkip);
		return play;
	}

	/// <summary>
	/// GameObject.Find returns null when no active object has that name, so this throws a
	/// NullReferenceException whenever the up-arc tracer is not showing.
	/// </summary>
	static Color Tracer() { return GameObject.Find("BallTracer-UpArc").GetComponent<LineRenderer>().material.color; }

	/// <summary>
	/// Reflection reads the live private list that RemoveFromPowerArrayAI shrinks, not a freshly
	/// built table; if the field is renamed, GetField returns null and GetValue throws.
	/// </summary>
	static List<Vector3> PowerTable() { return (List<Vector3>)typeof(AIPlayer).GetField("powerArrayAI", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Match.Computer); }

	[Fact]
	public void TheHumanKeepsTheTurnForTheSecondShotThenItPassesAndTheTracerShowsWhereEachGoes()
	{
		Play play = StartAgainstSue();
		// Aimed at the front cup: the tracer is blue while held, and the ball sinks it.
		play.Run("press 550 986\nwait 0.2");
		Assert.True(Tracer().b > 0.5f && Tracer().g < 0.5f);
		play.Run("release");
		Match.HumanCanThrow(play);
		Assert.True(Match.Cup("LeftCup0").IsSank());
		Assert.Equal(1, Match.Human.GetCupsSank());
		// One cup sunk by the human adds 0.015 to the computer's blood alcohol, compared to three
		// decimal places.
		Assert.Equal(0.015f, Match.Computer.GetBloodAlcoholContent(), 3);
		Assert.False(Match.Computer.IsTurn());
		// Aimed high: red, and it misses; that was the second shot, so the computer throws next.
		play.Run("press 540 300\nwait 0.2");
		Assert.True(Tracer().r > 0.5f && Tracer().g < 0.5f && Tracer().b < 0.5f);
		play.Run("release");
		Match.Until(play, () => Match.Computer.IsTurn());
		Assert.False(Match.Human.IsTurn());
		Assert.Equal(1, Match.Human.GetCupsSank());
		Assert.Equal(1, Match.Human.numOfShots);
	}

	[Fact]
	public void ARebuttalThatClearsTheTableStartsOvertimeWithThreeCupsEach()
	{
		Play play = StartAgainstSue();
		Match.Computer.SetAIDifficulty(10);
		// The computer has taken nine of the human's cups (its own removal path); the human then
		// sinks the last of the computer's ten.
		for (int i = 0; i < 9; i++) { Match.Computer.GotBounceTableShot(); Match.Computer.RemoveOpponentCupAI(); }
		// The arguments are the thrower's object, the target's object, the cup's name and a flag;
		// sinking LeftCup0 to LeftCup9 while nine of the human's cups are already gone clears the
		// computer's side and gives it the rebuttal.
		for (int i = 0; i < 10; i++) Match.Rules.SinkCup("RightPlayer1", "LeftPlayer1", "LeftCup" + i, true);
		Match.Until(play, () => Match.Computer.IsTurn());
		Assert.True(Match.Human.IsWinner());
		Assert.True(Match.Computer.HasHadRebuttle());
		// Overtime is recognised by the human holding the turn with three cups; the asserts after
		// it check that counters and cup objects agree.
		Match.Until(play, () => Match.Human.IsTurn() && Match.Human.GetCupsLeft() == 3);
		Assert.Equal("Playing", Match.State);
		Assert.False(Match.Human.IsWinner() || Match.Computer.IsWinner());
		Assert.Equal(3, Match.Computer.GetCupsLeft());
		// Counts standing cups on the table by object name, so the players' counters and the cups
		// themselves must both show three a side.
		Assert.Equal(3, Enumerable.Range(0, 10).Count(i => !Match.Cup("LeftCup" + i).IsSank()));
		Assert.Equal(3, Enumerable.Range(0, 10).Count(i => !Match.Cup("RightCup" + i).IsSank()));
		Assert.Equal(1, Match.Human.record.overTimesPlayed);
	}

	[Fact]
	public void CalculateScoreHasAStandardAndATournamentBranch()
	{
		StartAgainstSue();
		Match.Computer.SetAIDifficulty(5);
		Record r = Match.Human.record;
		r.shots = 17; r.lobShots = 10; r.lobSuccessShots = 4; r.throwShots = 5; r.throwSuccessShots = 5;
		r.bounceShots = 2; r.bounceSuccessShots = 1; r.greatShots = 3; r.excellentShots = 1;
		// WonTheGame comes before scoring because the tournament branch adds 1000 for a win.
		Match.Human.WonTheGame();
		// (1 + 20) * 5.0909009 + lobs (4 - 6 + 200) * 40% * 0.1 + throws (5 + 100) * 100% * 0.1
		// + bounces (1 - 1 + 40) * 50% * 0.5 + 3 * 2 + 1 * 10
		Assert.Equal(2965, Match.Rules.CalculateScore(Match.Human, Match.Computer));
		// Setting "skillz" to 1 switches CalculateScore to its tournament branch, with the same
		// record and players.
		PlayerPrefs.SetInt("skillz", 1);
		// 1000 for the win + 3 * 10 + 1 * 300 + 1 * 100 - (17 - 10) * 10
		Assert.Equal(1360, Match.Rules.CalculateScore(Match.Human, Match.Computer));
		// Reset to 0 so anything later in this host scores on the standard branch again.
		PlayerPrefs.SetInt("skillz", 0);
	}

	[Fact]
	public void BeatingCodyJoshAndCoreyUnlocksTablesZeroOneAndTwoAndBackLeavesThePlayers()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("CPU Defeated 7", 1);
		// Three taps at the same point, each given 0.2 seconds, move the opponent choice before
		// the match starts; the loop's first check expects Cody.
		play.Run(Match.ToOpponents + "tap 40 960\nwait 0.2\ntap 40 960\nwait 0.2\ntap 40 960\nwait 0.2\n" + Match.StartAndSkip);
		string[] names = { "Cody", "Josh", "Corey" };
		// Each pass pairs the table index with names[table]: for table 2, beating Corey must set
		// "Table 2" and "CPU Defeated 10" to 1.
		for (int table = 0; table < 3; table++)
		{
			Assert.Equal(names[table], Match.Computer.GetName());
			Match.Human.WonTheGame();
			Match.Computer.LostTheGame();
			string output = play.Run("wait 2\nscreen");
			Assert.Equal("GameOver", Match.State);
			Assert.Contains("You Win!", output);
			Assert.Contains("alert: " + names[table] + " |", output);
			Assert.True(Match.Rules.DidUnlockTable());
			Assert.Equal(table, Match.Rules.GetTableUnlocked());
			Assert.Equal(1, PlayerPrefs.GetInt("Table " + table));
			Assert.Equal(1, PlayerPrefs.GetInt("CPU Defeated " + (8 + table)));
			Assert.Equal(1, PlayerPrefs.GetInt("Player1 Last Computer Win"));
			if (table == 0) Assert.Contains("alert: Devin |", play.Run("alert Thanks!\nalert Nice\ntap 652 1156\nwait 1.5"));
			if (table == 1) Assert.Contains("alert: Josh |", play.Run("alert Yeah Right Buddy!\nalert Nice\ntap 652 1156\nwait 1.5"));
		}
		Assert.Contains("alert: Victory is Yours!", play.Run("alert Get Lost Corey!"));
		play.Run("alert Nope\nalert What's Next?\nalert Continue\ntap 259 1156\nwait 1.5");
		Assert.Equal("Splash", Match.State);
		Assert.Null(GameObject.Find("LeftPlayer1"));
		Assert.Null(GameObject.Find("RightPlayer1"));
	}

	[Fact]
	public void ReracksAreOfferedAtSixFourThreeAndTwoCupsTwicePerGameAndUseThatLayout()
	{
		Play play = StartAgainstSue();
		Assert.False(Match.Human.CanRerack());
		string[] order = { "LeftCup0", "LeftCup1", "LeftCup2", "LeftCup3", "LeftCup4", "LeftCup5" };
		// Four sunk leaves six standing, the first count at which a rerack is offered.
		foreach (string cup in order.Take(4)) Match.Rules.SinkCup("RightPlayer1", "LeftPlayer1", cup, true);
		Assert.True(Match.Human.CanRerack());
		Match.Human.Rerack();
		List<Vector3> six = Match.Human.GetPositionArray(6);
		// The six-cup layout is applied to the standing cups in name order, LeftCup4 to LeftCup9,
		// position by position.
		for (int i = 0; i < 6; i++) Assert.Equal(six[i], GameObject.Find("LeftCup" + (4 + i)).transform.position);
		Assert.False(Match.Human.CanRerack());
		Assert.Equal(1, Match.Human.GetReracks());
		Match.Rules.SinkCup("RightPlayer1", "LeftPlayer1", "LeftCup4", true);
		Assert.False(Match.Human.CanRerack());
		Match.Rules.SinkCup("RightPlayer1", "LeftPlayer1", "LeftCup5", true);
		Assert.True(Match.Human.CanRerack());
		Match.Human.Rerack();
		// The second rerack, at four cups, gives LeftCup6 to LeftCup9 the four-cup layout.
		List<Vector3> four = Match.Human.GetPositionArray(4);
		for (int i = 0; i < 4; i++) Assert.Equal(four[i], GameObject.Find("LeftCup" + (6 + i)).transform.position);
		Match.Rules.SinkCup("RightPlayer1", "LeftPlayer1", "LeftCup6", true);
		// With both reracks used none are left, so three cups brings no offer.
		Assert.Equal(0, Match.Human.GetReracks());
		Assert.False(Match.Human.CanRerack());
	}

	[Fact]
	public void TheComputerReracksTheHumansLastFourCupsWhenItHasFourLeftToo()
	{
		Play play = StartAgainstSue();
		// Six sinks a side leave four cups each, the condition for the computer's rerack.
		for (int i = 0; i < 6; i++)
		{
			Match.Rules.SinkCup("RightPlayer1", "LeftPlayer1", "LeftCup" + i, true);
			Match.Rules.SinkCup("LeftPlayer1", "RightPlayer1", "RightCup" + i, true);
		}
		// Two misses, each after waiting until the human can throw, hand the turn to the computer,
		// which acts during the 1.5-second wait.
		Match.HumanCanThrow(play);
		play.Run(Match.Miss + "wait 1");
		Match.HumanCanThrow(play);
		play.Run(Match.Miss);
		Match.Until(play, () => Match.Computer.IsTurn());
		play.Run("wait 1.5");
		List<Vector3> four = Match.Computer.GetPositionArray(4);
		// The computer's layout for the human's cups is mirrored in z: a layout point (x, y, 10)
		// is expected at (x, y, -10) on RightCup6 to RightCup9.
		for (int i = 0; i < 4; i++) Assert.Equal(new Vector3(four[i].x, four[i].y, -four[i].z), GameObject.Find("RightCup" + (6 + i)).transform.position);
	}

	[Fact]
	public void ABounceShotLetsTheHumanTapAnOpponentCupAway()
	{
		Play play = StartAgainstSue();
		// Pressing and releasing at this point gives a bounce shot, which counts its cup and then
		// lets the human remove one more.
		play.Run("press 550 1198\nwait 0.2\nrelease");
		Match.Until(play, () => Match.Human.CanRemoveOpponentCup());
		Assert.Equal(1, Match.Human.GetCupsSank());
		play.Run("wait 0.5");
		Assert.Equal(new Vector3(0, 20, 12), Camera.main.transform.position);
		Assert.False(Match.Cup("LeftCup0").IsSank());
		play.Run("tap 568 931\nwait 0.5");
		Assert.True(Match.Cup("LeftCup0").IsSank());
		Assert.Equal(2, Match.Human.GetCupsSank());
		// Two cups are gone from the computer's ten: the bounced one and the tapped one.
		Assert.Equal(8, Match.Computer.GetCupsLeft());
		Assert.False(Match.Human.CanRemoveOpponentCup());
		// The view goes back behind the thrower for the second shot.
		play.Run("wait 3");
		Assert.Equal(new Vector3(0, 10, -25), Camera.main.transform.position);
	}

	[Fact]
	public void TheComputersPowerTableDropsEachSunkCupFromAllThreeArcs()
	{
		StartAgainstSue();
		// The difficulty-10 table has thirty entries, three arcs of ten indexed by cup number, so
		// RightCup3 owns entries 3, 13 and 23.
		List<Vector3> full = Match.Computer.GetPowerArrayAI(10);
		// A throw sinks RightCup3 and then RightCup7, each dropped as RunAI does on the next turn.
		Match.Rules.SinkCup("LeftPlayer1", "RightPlayer1", "RightCup3", true);
		Match.Computer.RemoveFromPowerArrayAI(Match.Cup("RightCup3").gameObject);
		Match.Rules.SinkCup("LeftPlayer1", "RightPlayer1", "RightCup7", true);
		Match.Computer.RemoveFromPowerArrayAI(Match.Cup("RightCup7").gameObject);
		// The expected list keeps full's order minus each index whose cup number is 3 or 7: 0, 1,
		// 2, 4, 5, 6, 8, 9, 10, 11 and so on.
		Assert.Equal(Enumerable.Range(0, 30).Where(i => i % 10 != 3 && i % 10 != 7).Select(i => full[i]), PowerTable());
		// A bounce shot lets the computer take the last cup in name order, and its entries go too.
		Match.Computer.GotBounceTableShot();
		Match.Computer.RemoveOpponentCupAI();
		Assert.True(Match.Cup("RightCup9").IsSank());
		Assert.False(Match.Computer.CanRemoveOpponentCup());
		Assert.Equal(3, Match.Computer.GetCupsSank());
		Assert.Equal(7, Match.Human.GetCupsLeft());
		Assert.Equal(Enumerable.Range(0, 30).Where(i => i % 10 != 3 && i % 10 != 7 && i % 10 != 9).Select(i => full[i]), PowerTable());
	}

	/// <summary>
	/// Places the ball at from, throws it with force, polls until it is done or the seconds pass,
	/// and returns the name of the sunk cup's parent, or "" when nothing sank.
	/// </summary>
	static string Drop(Play play, Vector3 force, Vector3 from, float seconds = 10)
	{
		BallController ball = Match.Ball;
		ball.ResetForTurn(from);
		ball.Throw(force, from, Time.timeSinceLevelLoad);
		Match.Until(play, () => ball.IsDone(), seconds);
		return ball.IsSank() ? ball.GetLastCupSank().transform.parent.name : "";
	}

	[Fact]
	public void TheBallSinksOnlyIntoTheOpponentsCupsAndNeverPassesThroughTheTableOrACup()
	{
		Play play = new Play();
		play.Run("wait 2");
		// With right-side cups ignored, the drop over z -12.3 must return "" while the same drop
		// over z 12.3 lands in LeftCup0.
		Match.Ball.IgnoreCupsWithTag("RightSideCup");
		Assert.Equal("", Drop(play, new Vector3(0, -100, 0), new Vector3(0.3f, 4, -12.3f)));
		Assert.Equal("LeftCup0", Drop(play, new Vector3(0, -100, 0), new Vector3(0.3f, 4, 12.3f)));
		// A ball hitting a cup's side bounces off it.
		Assert.Equal("", Drop(play, new Vector3(0, 0, 300), new Vector3(0.3f, 1.8f, 10)));
		Assert.True(Match.Ball.TouchedCup());
		// Fast enough to cross a cup or half the table in one step: stopped at the first surface.
		Drop(play, new Vector3(0, 0, 6000), new Vector3(0.3f, 1.8f, 5.9f), 0.1f);
		Assert.True(Match.Ball.TouchedCup());
		Assert.True(Match.Ball.transform.position.z < 11.8f);
		Drop(play, new Vector3(0, -20000, 0), new Vector3(0, 20, 0), 0.1f);
		Assert.True(Match.Ball.DidBounce());
		Assert.True(Match.Ball.transform.position.y > 1);
	}

	[Fact]
	public void TheComputersTablesLandInTheCupsAtDifficultyTen()
	{
		Play play = new Play();
		play.Run("wait 2");
		Match.Ball.IgnoreCupsWithTag("LeftSideCup");
		List<Vector3> table = new AIPlayer().GetPowerArrayAI(10);
		int sunk = 0;
		// Entries 0 to 19 start from (0, 5, 15) and entries 20 to 29 from (0, 10, 15); all thirty
		// must sink.
		for (int i = 0; i < 30; i++)
			if (Drop(play, table[i], i < 20 ? new Vector3(0, 5, 15) : new Vector3(0, 10, 15)) != "") sunk++;
		Assert.Equal(30, sunk);
	}
}
