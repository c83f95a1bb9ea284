/*
 * Start-up checks: the Intro scene shows its loading and licence texts, quits the host and never
 * loads SceneX, while the Game scene reaches the splash, whose buttons are checked in the screen
 * dump, open web views, and lead to the settings screen and back.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartRefusesTheLicenceAndQuits()
	{
		Play play = new Play("Intro");
		string output = play.Run("wait 5");
		Assert.Contains("text: Loading...", output);
		Assert.Contains("text: Unlicensed Application", output);
		Assert.True(play.Host.HasQuit);
		Assert.DoesNotContain("scene: SceneX", output);
	}

	[Fact]
	public void TheGameReachesTheSplashAndItsButtonsWork()
	{
		Play play = new Play();
		string splash = play.Run("wait 2\nscreen");
		Assert.Contains("Set Game State to : Splash", splash);
		// Each button need only follow "Button" and its rectangle's numbers; only the settings
		// button's rectangle is pinned exactly.
		foreach (string button in new[] { "singlePlayerTexture", "selectTableTexture", "settingsTexture", "removeTexture", "shopTexture", "moreGamesTexture", "facebookTexture" })
			Assert.Matches(@"Button [\d ]+ " + button, splash);
		Assert.Contains("  Button 297 1140 486 154 settingsTexture", splash);

		Assert.Contains("webview: ", play.Run("tap 540 1526"));
		Assert.Contains("webview: ", play.Run("tap 936 67"));

		string options = play.Run("wait 1\ntap 540 1217\nwait 1.5\nscreen");
		Assert.Contains("Set Game State to : Options", options);
		Assert.Contains("Label 30 204 375 280 Settings", options);
		Assert.Contains("Music", options);
		Assert.Contains("Set Game State to : Splash", play.Run("tap 180 1622"));
	}
}
