/*
 * Tests call the DataController on GameControl and the ProfileManager directly, then check the
 * results through their getters and through the raw PlayerPrefs keys. Each test begins with a new
 * Play. Two tests restart the "Game" host on the same data path to show that values survive a
 * restart. Data() looks the controller up again on every call, so it finds the new object after
 * such a restart.
 */
using UnityEngine;
using Xunit;

/// <summary>The saved statistics, settings and profiles, on the saved-data store of a running "Game".</summary>
public class DataTests
{
	static DataController Data() { return GameObject.Find("GameControl").GetComponent<DataController>(); }

	[Fact]
	public void StatisticsAddToStoredTotalsAndListTheNameOnce()
	{
		Play play = new Play();
		// The second call, made after the restart, adds to the stored counts. Games played is
		// expected to be 1 + 1 = 2.
		Data().ReCalculateWins("Ann", 1, 1, 0, 0);
		// The first shot argument feeds both the lifetime total and the current-game count. The
		// test expects 4 + 3 = 7 for each, so the current count is also kept across the restart.
		Data().ReCalculateShots("Ann", 4, 1, 0, 2, 1, 2, 1, 0, 0);
		// The totals are read back after a restart on the same saved data.
		GameHost.Start("Game", play.Output, play.DataPath);
		Data().ReCalculateWins("Ann", 1, 0, 1, 1);
		Data().ReCalculateShots("Ann", 3, 0, 1, 1, 0, 2, 2, 0, 0);

		Assert.Equal(2, Data().GetGamesPlayed("Ann"));
		Assert.Equal(1, Data().GetGamesWon("Ann"));
		Assert.Equal(1, Data().GetOverTimesWon("Ann"));
		Assert.Equal(7, Data().GetShots("Ann"));
		Assert.Equal(3, Data().GetThrowSuccessShots("Ann"));
		Assert.Equal(7, Data().GetCurrentShots("Ann"));
		// Two updates for one name still leave it listed once, stored as a comma-terminated
		// string.
		Assert.Equal("Ann,", PlayerPrefs.GetString("Names"));
	}

	[Fact]
	public void NamesAreSortedWithoutTheComputerOpponentsAndNullWhenNoneSaved()
	{
		new Play();
		// With nothing saved, GetNames returns null rather than an empty array.
		Assert.Null(Data().GetNames());
		Data().ReCalculateWins("Zed", 1, 0, 0, 0);
		Data().ReCalculateWins("Corey", 1, 1, 0, 0);
		Data().ReCalculateWins("Bob", 1, 1, 0, 0);
		// The result is sorted. One name is dropped even though it was recorded like the others,
		// matching the test name's exclusion of computer opponents.
		Assert.Equal(new[] { "Bob", "Zed" }, Data().GetNames());
		// A name inside a listed one is a name of its own.
		Data().ReCalculateWins("Ze", 1, 0, 0, 0);
		Data().ReCalculateShots("Bo", 1, 0, 0, 1, 0, 0, 0, 0, 0);
		// ReCalculateShots adds a name as well. A prefix of a listed name is not taken as already
		// present.
		Assert.Equal(new[] { "Bo", "Bob", "Ze", "Zed" }, Data().GetNames());
	}

	[Fact]
	public void NewGameClearsOnlyTheCurrentGameCounters()
	{
		new Play();
		Data().ReCalculateWins("Ann", 1, 1, 0, 0);
		Data().ReCalculateShots("Ann", 5, 1, 1, 2, 1, 3, 2, 0, 0);
		Data().NotifyNewGame("Ann");
		// NotifyNewGame zeroes only the current-game counters. The totals of 5 shots and 1 win are
		// untouched.
		Assert.Equal(0, Data().GetCurrentShots("Ann"));
		Assert.Equal(0, Data().GetCurrentThrowSuccessShots("Ann"));
		Assert.Equal(5, Data().GetShots("Ann"));
		Assert.Equal(1, Data().GetGamesWon("Ann"));
	}

	[Fact]
	public void EraseKeepsTheMusicChoiceOnly()
	{
		new Play();
		Data().SetMusicOn(false);
		Data().SetScore("Ann", 300);
		Data().SetIsComputerDefeated(8, true);
		Data().EraseAllData();
		// EraseAllData clears scores and defeated flags but keeps the music setting at false.
		Assert.False(Data().GetMusicOn());
		Assert.Equal(0, Data().GetScore("Ann"));
		Assert.False(Data().GetIsComputerDefeated(8));
	}

	[Fact]
	public void MissingSettingsReadAsDefaults()
	{
		new Play();
		Assert.True(Data().GetMusicOn());
		Assert.True(Data().GetUseTracer());
		Assert.True(Data().GetAutoSave());
		// An opponent that was never stored reads as -1.
		Assert.Equal(-1, Data().GetLastComputerVS("Ann"));
		Assert.Equal("Barney", Data().GetDefaultName("RightPlayer1"));
		Assert.False(Data().GetLastComputerWin("Ann"));
		Data().SetMusicOn(false);
		Assert.False(Data().GetMusicOn());
	}

	[Fact]
	public void CreatingAProfileMakesItCurrentAndListsIt()
	{
		Play play = new Play();
		ProfileManager profiles = GameObject.Find("ProfileManager").GetComponent<ProfileManager>();
		profiles.CreateRecord("Ann", "12345", "ann@example.com");
		profiles.CreateRecord("Bob", "54321", "bob@example.com");
		profiles.CreateRecord("An", "11111", "an@example.com");
		// The most recently created profile becomes current, both in the "profileName" key and in
		// DataController.
		Assert.Equal("An", PlayerPrefs.GetString("profileName"));
		Assert.Equal("An", Data().GetProfileName());
		// The name list comes back sorted, whatever order the profiles were created in.
		Assert.Equal(new[] { "An", "Ann", "Bob" }, profiles.GetNameList());
		Assert.Equal("12345", profiles.GetZipCode("Ann"));
		// After a restart the current profile's own details are read.
		GameHost.Start("Game", play.Output, play.DataPath);
		profiles = GameObject.Find("ProfileManager").GetComponent<ProfileManager>();
		// After the restart, the parameterless getters read the current profile's details.
		Assert.Equal("11111", profiles.GetZipCode());
		Assert.Equal("an@example.com", profiles.GetEmail());
	}
}
