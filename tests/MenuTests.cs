// The menus and screens: pause, tutorial, settings and reset, table selection, game style,
// my stats, top bar, graphics quality, loading screen; then the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a fresh Play and drives it with a script of waits, taps, presses, alert answers
/// and screen dumps. It then asserts on the printed output, on PlayerPrefs, or on scene objects
/// found by name.
/// </summary>
public class MenuTests
{
	// Splash -> Single Player -> Start: a match against Sue, its tutorial alert open.
	const string StartMatch = "wait 2\ntap 540 750\nwait 1.5\ntap 870 1620\nwait 3\n";
	/// <summary>
	/// Taps the top-left pause button and waits 1.5 s, the same wait used after other menu changes
	/// in these scripts.
	/// </summary>
	const string PauseTap = "tap 100 60\nwait 1.5\n";

	/// <summary>
	/// Looks the object up by name on every call, so it finds the new objects after
	/// Application.LoadLevel has reloaded the scene.
	/// </summary>
	static T Get<T>(string name) where T : Component { return (T)GameObject.Find(name).GetComponent(typeof(T)); }
	static void SetMenu(string state) { Get<MenuController>("MenuControl").SetMenu(state); }

	/// <summary>
	/// Reads the single texel at (600, 700) of the basement mesh's main texture. A table preview
	/// writes its image into that texture, so this value shows whether it has been written.
	/// </summary>
	static Color BasementPixel()
	{
		Texture2D t = (Texture2D)Get<MeshRenderer>("BasementMeshController").material.mainTexture;
		return t.GetPixels(600, 700, 1, 1)[0];
	}

	/// <summary>
	/// Fills the whole 1024 by 1024 texture with white, so that a later write by the table code
	/// shows up as a changed pixel.
	/// </summary>
	static void PaintBasementWhite()
	{
		Texture2D t = (Texture2D)Get<MeshRenderer>("BasementMeshController").material.mainTexture;
		t.SetPixels(0, 0, 1024, 1024, Enumerable.Repeat(Color.white, 1024 * 1024).ToArray());
	}

	[Fact]
	public void PauseButtonsLeadToSettingsHelpNewGameResumeAndTheSplash()
	{
		Play play = new Play();
		play.Run(StartMatch + "alert Skip Tutorial\n" + PauseTap);
		// Opens Options from the pause menu and returns with its bottom-left button. EndsWith
		// requires Paused to be the last state change printed.
		string options = play.Run("tap 540 900\nwait 1.5\ntap 180 1620\nwait 1.5");
		Assert.Contains("Set Game State to : Options", options);
		Assert.EndsWith("Set Game State to : Paused\n", options);
		Assert.Contains("alert: Tutorial | A quick tutorial on how to play. | [Begin] [Cancel]", play.Run("tap 540 1060"));
		Assert.Contains("alert: How to Pick up the Ball", play.Run("alert Begin"));
		// Answers the tutorial's first step, then taps New Game from the pause menu. The game goes
		// straight back to Playing.
		string newGame = play.Run("alert Step 2\ntap 540 1215\nwait 1");
		Assert.Contains("New Game In Player BAC :0", newGame);
		Assert.Contains("Set Game State to : Playing", newGame);
		Assert.Contains("Set Game State to : Playing", play.Run(PauseTap + "tap 540 1370\nwait 1"));
		Assert.Contains("Set Game State to : Splash", play.Run(PauseTap + "tap 540 750\nwait 1.5"));
		// A screen dump on the splash shows its single player button.
		Assert.Contains("singlePlayerTexture", play.Run("screen"));
	}

	[Fact]
	public void TheTutorialRunsItsStepsOnceAndSkipEndsIt()
	{
		Play play = new Play();
		// Answers every tutorial alert in order, from Begin through Done.
		string output = play.Run(StartMatch + "alert Begin\nalert Step 2\nalert Step 3\nalert Step 4\nalert Step 5\nalert Step 6\nalert Step 7\nalert Step 8\nalert Done");
		string[] titles = { "Tutorial", "How to Pick up the Ball", "How to Aim the Ball", "Using the Tracer", "How to Adjust Throw Strength",
			"Different Throwing Styles", "Bounce Shot", "Sinking a Cup", "Finally" };
		int at = 0;
		// Each search starts where the previous title was found, so the titles must appear in this
		// exact order, not just somewhere in the output.
		foreach (string title in titles)
		{
			at = output.IndexOf("alert: " + title + " |", at);
			Assert.True(at >= 0, title);
		}
		Assert.DoesNotContain("error:", output);
		// Offered once: a new match does not offer it again.
		Assert.DoesNotContain("alert: Tutorial", play.Run(PauseTap + "tap 540 1215\nwait 3"));

		play = new Play();
		play.Run(StartMatch);
		// In a separate Play, Skip Tutorial ends the tutorial with no further alert and leaves the
		// throw prompt on screen.
		Assert.DoesNotContain("alert:", play.Run("alert Skip Tutorial\nwait 1"));
		Assert.Contains("Press + Hold", play.Run("screen"));
	}

	[Fact]
	public void SettingsStoreTheMusicChoiceAndResetErasesAllButIt()
	{
		Play play = new Play();
		// Opens settings from the splash and taps a music track. The dump then shows the third
		// entry selected, and that track playing.
		play.Run("wait 2\ntap 540 1217\nwait 1.5\ntap 430 910\nwait 0.2");
		Assert.Contains("oneTexture|twoTexture|threeTexture [2]", play.Run("screen"));
		Assert.True(Get<MusicManager>("MusicManager").gamePlayingMusic[2].isPlaying);
		// Turning music off hides the track selection. Leaving settings then stores 0 under "Music
		// On".
		play.Run("tap 240 620\nwait 0.2");
		Assert.DoesNotContain("Track Selection", play.Run("screen"));
		Assert.Contains("Set Game State to : Splash", play.Run("tap 180 1620\nwait 1.5"));
		Assert.Equal(0, PlayerPrefs.GetInt("Music On"));

		// A saved table choice is seeded so the reset has something to erase.
		PlayerPrefs.SetInt("CustomizedTable", 3);
		play.Run("tap 540 1217\nwait 1.5");
		Assert.Contains("alert: Reset The Game |", play.Run("tap 870 1620"));
		// Confirming the reset loads the Intro scene. Within 6 s the licence check prints its
		// message and quits the host.
		string reset = play.Run("alert Yes\nwait 6");
		Assert.Contains("scene: Intro", reset);
		Assert.Contains("text: Unlicensed Application", reset);
		Assert.True(play.Host.HasQuit);
		Assert.False(PlayerPrefs.HasKey("CustomizedTable"));
		// The reset removed the table key but kept "Music On", still 0.
		Assert.True(PlayerPrefs.HasKey("Music On"));
		Assert.Equal(0, PlayerPrefs.GetInt("Music On"));

		// With no choice saved music is on, and a reset keeps it on.
		play = new Play();
		// In a fresh Play with no music choice saved, the reset leaves "Music On" at 1.
		play.Run("wait 2\ntap 540 1217\nwait 1.5\ntap 870 1620\nalert Yes\nwait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("Music On"));
	}

	[Fact]
	public void SelectTableBuysLocksOpensPartnersSlidesAndContinuesWithAUsableTable()
	{
		Play play = new Play();
		play.Run("wait 2\ntap 540 1060\nwait 1.5");
		// Tapping the first table on this page asks the store to buy it, and the store reports the
		// purchase unpaid.
		Assert.Contains("store: purchase hottable1: unpaid", play.Run("tap 540 700\nwait 3"));
		// While an unpaid table is previewed, Continue does not return to the splash.
		Assert.DoesNotContain("Splash", play.Run("tap 870 1620\nwait 1"));
		// A locked table only shows an alert naming the opponent to beat.
		Assert.Contains("alert: Locked Table! | To Unlock this table Defeat Cody in a Game! | [OK]", play.Run("tap 270 1220"));
		// Each partner slot opens its page through an alert button.
		Assert.Contains("webview: http://partner-app.example/download", play.Run("alert OK\ntap 270 960\nalert Get Drunk Mode Now Free"));
		Assert.Contains("webview: http://tableshop.example/shop.php", play.Run("tap 540 960\nalert Buy This Table For Real"));
		Assert.Contains("webview: https://tournament.example/?aff=cled", play.Run("tap 540 960\nalert Enter Now / Find Out More"));
		Assert.Contains("sharkTable_b_Texture", play.Run("tap 60 960\nwait 0.1\nscreen"));
		Assert.Contains("halloween1Table_b_Texture", play.Run("tap 60 960\nwait 0.1\nscreen"));
		// Two left steps were taken above; three right steps and one left bring the screen back to
		// the page with the hot tables.
		Assert.Contains("hot1Table_b_Texture", play.Run("tap 1020 960\ntap 1020 960\ntap 1020 960\ntap 60 960\nwait 0.1\nscreen\nwait 3"));

		// A free table: the table slides out, its pixels replace the table texture's, Continue keeps it.
		PaintBasementWhite();
		Vector3 center = GameObject.Find("Table").transform.position;
		// Tapping a free table slides the table more than 5 units right. After 0.2 s the texture
		// is still white, so the preview has not yet been written.
		play.Run("tap 810 960\nwait 0.2");
		Assert.True(GameObject.Find("Table").transform.position.x > center.x + 5);
		Assert.Equal(Color.white, BasementPixel());
		play.Run("wait 2");
		// After 2 s the texel is transparent black and the table is back at its start position.
		Assert.Equal(new Color(0, 0, 0, 0), BasementPixel());
		Assert.Equal(center, GameObject.Find("Table").transform.position);
		Assert.Contains("Set Game State to : Splash", play.Run("tap 870 1620\nwait 1.5"));
		// Continue stores both the index, 0, and the resource path of the chosen table.
		Assert.Equal(0, PlayerPrefs.GetInt("CustomizedTable"));
		Assert.Equal("Tables/Table1", PlayerPrefs.GetString("CustomizedTableString"));

		// At the next start TableAnimator picks it up: a new match lays it on the table again.
		Application.LoadLevel("Game");
		// The short wait lets the reloaded scene start before its texture is painted white again.
		play.Run("wait 0.1");
		PaintBasementWhite();
		play.Run(StartMatch);
		Assert.Equal(new Color(0, 0, 0, 0), BasementPixel());
	}

	[Fact]
	public void GameStyleCyclesItsStylesAndStartsAMatchWithTheChosenCups()
	{
		Play play = new Play();
		play.Run(StartMatch + "alert Skip Tutorial");
		// Jumps straight to the game style menu in the middle of a match.
		SetMenu("GameStyle");
		// Takes four dumps: the first style, after one right step, after a second right step, and
		// after a right and a left that cancel. The regex therefore expects Epic, Standard and
		// Quick in order, with Quick again last.
		string screens = play.Run("wait 1.5\nscreen\ntap 1020 960\nwait 0.1\nscreen\ntap 1020 960\nwait 0.1\nscreen\ntap 1020 960\ntap 60 960\nwait 0.1\nscreen");
		Assert.Matches("Epic Game\n.*epicTexture\n.*10 cups.*\n.*\neach player will restart with 6 cups(.|\n)*"
			+ "Standard Bout\n.*standardTexture\n.*10 cups(.|\n)*with 3 cups(.|\n)*"
			+ "Quick Match\n.*quickTexture\n.*start with 6 cups(.|\n)*Quick Match", screens);
		// Starting from the Quick Match style gives each side 6 cups.
		play.Run("tap 870 1620\nwait 2");
		Assert.Equal("Playing", Get<GameController>("GameControl").GetGameState());
		Assert.Equal(6, Get<Player>("LeftPlayer1").GetCupsLeft());
		Assert.Equal(6, Get<Player>("RightPlayer1").GetCupsLeft());
	}

	[Fact]
	public void MyStatsShowsEachSavedNameAndGoesBackToStatsSelection()
	{
		Play play = new Play();
		play.Run("wait 2");
		SetMenu("MyStats");
		// With no names saved, the stats screen shows only a placeholder box.
		Assert.Contains("Box 175 792 320 120 No Stats Yet", play.Run("wait 1.5\nscreen"));
		PlayerPrefs.SetString("Names", "Zed,Ann,Sue,");
		// Only one of the three seeded names is given games. The splash round trip then makes the
		// stats screen rebuild.
		Get<DataController>("GameControl").ReCalculateWins("Ann", 2, 1, 0, 0);
		SetMenu("Splash");
		play.Run("wait 1");
		SetMenu("MyStats");
		string stats = play.Run("wait 1.5\nscreen\ntap 420 750\nwait 0.1\nscreen");
		// The toolbar lists the names sorted and leaves out a computer opponent's name. Tapping
		// its second entry switches to index 1.
		Assert.Contains("Toolbar 180 720 320 60 Ann|Zed [0]", stats);
		// Win rate is 1 win of 2 games, which is 50%.
		Assert.Contains("Statistics for: Ann\n\nScore: 0\n\nGames Played: 2\nGames Won: 1\nWin Rate: 50%", stats);
		Assert.Contains("Toolbar 180 720 320 60 Ann|Zed [1]", stats);
		Assert.Contains("Statistics for: Zed", stats);
		Assert.Contains("Set Game State to : StatsSelection", play.Run("tap 250 1150\nwait 1"));
	}

	[Fact]
	public void TheTopBarOpensMoreGamesFacebookOnTheSplashAndMainMenuElsewhere()
	{
		Play play = new Play();
		// On the splash, the top-right button opens a store page and the top-left button opens a
		// social page.
		Assert.Contains("webview: http://store.example/Store/index.html", play.Run("wait 2\ntap 900 60"));
		Assert.Contains("webview: http://social.example/GamePage", play.Run("tap 100 60"));
		string single = play.Run("tap 540 750\nwait 1.5\nscreen");
		// Away from the splash, the top bar shows the main menu button instead of the social one.
		// That button returns to the splash.
		Assert.Contains("mainMenuTexture", single);
		Assert.DoesNotContain("facebookTexture", single);
		Assert.Contains("Set Game State to : Splash", play.Run("tap 100 60\nwait 1.5"));
		// The table screen and a running match show no main menu button.
		Assert.DoesNotContain("mainMenuTexture", play.Run("tap 540 1060\nwait 1.5\nscreen"));
		Assert.DoesNotContain("mainMenuTexture", play.Run("tap 870 1620\nwait 1.5\ntap 540 750\nwait 1.5\ntap 870 1620\nwait 3\nscreen"));
		// With "skillz" set, the Options screen also leaves it out.
		PlayerPrefs.SetInt("skillz", 1);
		SetMenu("Options");
		Assert.DoesNotContain("mainMenuTexture", play.Run("wait 1.5\nscreen"));
	}

	[Fact]
	public void TheSavedQualityReachesThePowerBarTheSunkCupsAndTheLight()
	{
		foreach (int quality in new[] { 3, 0 })
		{
			Play play = new Play();
			// The first pass saves no quality and still expects the quality-3 behaviour. The
			// second saves 0 and reloads "Game" so the scene reads it.
			if (quality == 0)
			{
				PlayerPrefs.SetInt("Quality", 0);
				Application.LoadLevel("Game");
			}
			// The screen dump is taken while the press is still held, so that a power bar would be
			// drawn.
			string output = play.Run(StartMatch + "alert Skip Tutorial\nwait 1\npress 540 1500\nwait 0.5\nmove 540 1400\nwait 0.5\nscreen\nrelease");
			Assert.Equal(quality == 3, output.Contains("powerBarFilled"));
			Assert.Equal(quality == 3, Get<Light>("Light").enabled);
			GameObject.Find("LeftCup0/Beer").GetComponent<CupController>().Sink();
			// Sinking a cup hides its beer mesh only at quality 0.
			Assert.Equal(quality == 3, GameObject.Find("LeftCup0/Beer").GetComponent<MeshRenderer>().enabled);
		}
	}

	[Fact]
	public void TheLoadingScreenDrawsItsBarAndTheLicenceCheckQuitsBeforeItLoads()
	{
		// Starts the host on a scene other than "Game", which shows the loading screen.
		Play play = new Play("SceneX");
		string output = play.Run("wait 1\nscreen\nwait 6");
		Assert.Contains("  Texture 156 576 768 768 loadingScreen4\n  Box 156 1256 768 80 loadingEmpty4\n  Box 156 1256 768 80 loadingFull4\n", output);
		Assert.Contains("text: Unlicensed Application", output);
		Assert.True(play.Host.HasQuit);
		// The licence check quits before the "Game" scene is loaded.
		Assert.DoesNotContain("scene: Game", output);
	}

	[Fact]
	public void GetTableMapsIndicesAndContinueTakesOnlyUsableTables()
	{
		Play play = new Play();
		play.Run("wait 2\ntap 540 1060\nwait 1.5");
		MenuPreSelectTable menu = Get<MenuPreSelectTable>("PreSelectTable");
		// Indices 0 to 4 map to the plain table paths, and 10 and 26 map to named tables. Index 5
		// and index 7 read as locked when nothing is unlocked, and so does index 27.
		Assert.Equal("Tables/Table1", menu.GetTable(0));
		Assert.Equal("Tables/Table5", menu.GetTable(4));
		Assert.Equal("Tables/Locked", menu.GetTable(5));
		Assert.Equal("Tables/Locked", menu.GetTable(7));
		Assert.Equal("hotTable1", menu.GetTable(10));
		Assert.Equal("fireTable", menu.GetTable(26));
		Assert.Equal("Tables/Locked", menu.GetTable(27));

		// A locked table: Continue leaves without storing it.
		Assert.Contains("Set Game State to : Splash", play.Run("tap 270 1220\nalert OK\nwait 3\ntap 870 1620\nwait 1.5"));
		// Continue with a locked table previewed leaves without storing any table.
		Assert.False(PlayerPrefs.HasKey("CustomizedTable"));

		// Beating opponent 8 unlocks table 5; a bought table selects without a purchase and Continue stores it.
		PlayerPrefs.SetInt("Table 0", 1);
		// Marking the table as bought lets it be selected with no store call.
		PlayerPrefs.SetInt("hottable1", 1);
		string output = play.Run("tap 540 1060\nwait 1.5\ntap 270 1220\nwait 3\ntap 540 700\nwait 3\ntap 870 1620\nwait 1.5");
		Assert.Equal("Tables/unlockableTable8", menu.GetTable(5));
		Assert.DoesNotContain("alert:", output);
		Assert.DoesNotContain("store:", output);
		Assert.Contains("Set Game State to : Splash", output);
		// Continue stores the bought table's index and name.
		Assert.Equal(10, PlayerPrefs.GetInt("CustomizedTable"));
		Assert.Equal("hotTable1", PlayerPrefs.GetString("CustomizedTableString"));
	}

	[Fact]
	public void TheTableScreenKeepsTheSavedTableFreesContinueOnTableFourAndMarksABoughtTable()
	{
		Play play = new Play();
		PlayerPrefs.SetInt("CustomizedTable", 3);
		PlayerPrefs.SetString("CustomizedTableString", "Tables/Table4");
		// The reload makes the scene read the saved table when it starts.
		Application.LoadLevel("Game");
		// A later run: a locked table's preview, then Continue, puts the saved table back for the next match.
		Assert.Contains("alert: Locked Table!", play.Run("wait 2\ntap 540 1060\nwait 1.5\ntap 270 1220\nalert OK\nwait 3\ntap 870 1620\nwait 1.5"));
		GameRules rules = Get<GameRules>("GameRules");
		// Reads the private myTable field by reflection, since GameRules exposes no getter for it.
		Assert.Equal("Tables/Table4", typeof(GameRules).GetField("myTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(rules));
		Assert.Equal(3, PlayerPrefs.GetInt("CustomizedTable"));

		// An unbought table's preview greys Continue; the free table 4 on the second page frees it.
		string output = play.Run("tap 540 1060\nwait 1.5\ntap 540 700\nwait 3\ntap 1020 960\ntap 270 696\nwait 3\ntap 870 1620\nwait 1.5");
		Assert.Contains("store: purchase hottable1: unpaid", output);
		Assert.Contains("Set Game State to : Splash", output);
		Assert.Equal(4, PlayerPrefs.GetInt("CustomizedTable"));

		// A paid table gets its check mark.
		UnityEngine.Purchasing.UnityPurchasing.testPays = true;
		output = play.Run("tap 540 1060\nwait 1.5\ntap 60 960\ntap 540 700\nwait 0.2\nscreen");
		Assert.Contains("store: purchase hottable1: paid", output);
		Assert.Contains("checkTexture", output);
	}

	[Fact]
	public void MusicPlaysTheChosenTrackPerStateAndNoneWhenOff()
	{
		Play play = new Play();
		play.Run("wait 2");
		MusicManager music = Get<MusicManager>("MusicManager");
		AudioSource[][] all = { music.menuMusic, music.gamePlayingMusic, music.gameOverMusic };
		// Joins the names of every playing source across the three track lists; an empty string
		// means silence.
		string Playing() { return string.Join(",", all.SelectMany(a => a).Where(a => a.isPlaying).Select(a => a.name)); }
		Assert.Equal(music.menuMusic[0].name, Playing());
		// Track 1 is chosen for play, and it is expected for each of the three in-game states.
		music.gamePlayingMusicSetting = 1;
		foreach (string state in new[] { "Playing", "Paused", "Options" })
		{
			music.SetGameState(state, "Splash");
			play.Run("wait 0.1");
			Assert.Equal(music.gamePlayingMusic[1].name, Playing());
		}
		// SetUseMusic(false) stops the current track, but the game over and splash changes that
		// follow still start music.
		music.SetUseMusic(false);
		play.Run("wait 0.1");
		Assert.Equal("", Playing());
		music.SetGameState("GameOver", "Playing");
		play.Run("wait 0.1");
		Assert.Equal(music.gameOverMusic[0].name, Playing());
		music.SetGameState("Splash", "GameOver");
		play.Run("wait 0.1");
		Assert.Equal(music.menuMusic[0].name, Playing());
		// Only once "Music On" is stored as 0 does a state change stay silent.
		PlayerPrefs.SetInt("Music On", 0);
		music.SetGameState("Splash", "Splash");
		play.Run("wait 0.1");
		Assert.Equal("", Playing());
	}

	[Fact]
	public void PauseFreezesGameTimeAndResumeRestartsIt()
	{
		Play play = new Play();
		// The throw is released and pause tapped 0.1 s later, so the ball is still in flight when
		// the game pauses.
		play.Run(StartMatch + "alert Skip Tutorial\nwait 1\npress 540 1500\nwait 0.5\nmove 540 1300\nwait 0.2\nrelease\nwait 0.1\ntap 100 60");
		Transform ball = GameObject.Find("Ball").transform;
		Vector3 at = ball.position;
		float time = Time.time;
		play.Run("wait 2");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(time, Time.time);
		Assert.Equal(at, ball.position);
		play.Run("tap 540 1370\nwait 0.5");
		// Resuming sets the time scale to 2, not 1, and the ball moves on from where it stopped.
		Assert.Equal(2f, Time.timeScale);
		Assert.True(Time.time > time);
		Assert.NotEqual(at, ball.position);
	}
}
