/*
 * Keeps player settings, per-name game statistics and unlock flags in Unity's PlayerPrefs
 * key-value store, building each key from a player name or number plus a fixed text suffix. Most
 * readers check HasKey first and return a default when nothing is stored, such as 0, an empty
 * string, -1, 2.0, or true or false depending on the flag; setters write straight through. A
 * comma-separated "Names" string lists known players: ReCalculateWins and ReCalculateShots add a
 * name the first time they record it, GetNames parses and sorts that string, and DeleteProfile
 * rewrites it after removing a player's statistic keys. Per-game "Current" shot counters are
 * zeroed by NotifyNewGame and grow alongside the lifetime counters in ReCalculateShots. Booleans
 * are stored as 1 or 0.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class DataController : MonoBehaviour
{
	/// <summary>
	/// Returns 0 when the key was never written, so a name with no record and a stored zero read
	/// the same.
	/// </summary>
	public virtual int GetScore(string name) {
		if(PlayerPrefs.HasKey(name+" Score")) {
			return PlayerPrefs.GetInt(name+" Score");
		}
		else {
			return 0;
		}
	}
	
	/// <summary>
	/// The key is the name followed by " Score", which is separate from the " Current Score" key,
	/// so the two setters never overwrite each other.
	/// </summary>
	public virtual void SetScore(string name, int score) {
		PlayerPrefs.SetInt(name+" Score", score);
	}
	
	/// <summary>
	/// Quality is a single global key rather than a per-name one, and it reads as 0 until set.
	/// </summary>
	public virtual int GetDefaultQuality() {
		if(PlayerPrefs.HasKey("Quality")) {
			return PlayerPrefs.GetInt("Quality");
		}
		else {
			return 0;
		}
	}
	
	public virtual void SetDefaultQuality(int quality) {
		PlayerPrefs.SetInt("Quality", quality);
	}
	
	/// <summary>
	/// Writes the name plus " Current Score", the key that GetCurrentScore reads.
	/// </summary>
	public virtual void SetCurrentScore(string name, int score) {
		PlayerPrefs.SetInt(name+" Current Score", score);
	}
	
	public virtual int GetCurrentScore(string name) {
		if(PlayerPrefs.HasKey(name+" Current Score")) {
			return PlayerPrefs.GetInt(name+" Current Score");
		}
		else {
			return 0;
		}
	}
	
	/// <summary>
	/// A missing key counts as on. Once a value is stored, only 1 reads as on, so a stored 0 or 2
	/// both read as off.
	/// </summary>
	public virtual bool GetAutoSave() {
		return (!PlayerPrefs.HasKey("Auto Save")) || PlayerPrefs.GetInt("Auto Save") == 1;
	}
	
	/// <summary>
	/// Stores 1 or 0, the encoding that GetAutoSave tests for.
	/// </summary>
	public virtual void SetAutoSave(bool on) {
		if(on) {
			PlayerPrefs.SetInt("Auto Save", 1);
		}
		else {
			PlayerPrefs.SetInt("Auto Save", 0);
		}		
	}
	
	/// <summary>
	/// Follows the same default-on rule as GetAutoSave. EraseAllData reads this before wiping
	/// everything.
	/// </summary>
	public virtual bool GetMusicOn() {
		return (!PlayerPrefs.HasKey("Music On")) || PlayerPrefs.GetInt("Music On") == 1;
	}

	public virtual void SetMusicOn(bool on) {
		if(on) {
			PlayerPrefs.SetInt("Music On", 1);
		}
		else {
			PlayerPrefs.SetInt("Music On", 0);
		}
	}
	
	/// <summary>
	/// Defaults to on when nothing is stored. Only a stored 1 reads as on after that.
	/// </summary>
	public virtual bool GetAutoUpload() {
		return (!PlayerPrefs.HasKey("Auto Upload")) || PlayerPrefs.GetInt("Auto Upload") == 1;
	}
	
	public virtual void SetAutoUpload(bool on) {
		if(on) {
			PlayerPrefs.SetInt("Auto Upload", 1);
		}
		else {
			PlayerPrefs.SetInt("Auto Upload", 0);
		}
	}

	/// <summary>
	/// A global counter that reads 0 until first set. Nothing here increments it; callers store the
	/// new count through SetAutoUploadQueryCount.
	/// </summary>
	public virtual int GetAutoUploadQueryCount() {
		if(PlayerPrefs.HasKey("Auto Upload Query Count")) {
			return PlayerPrefs.GetInt("Auto Upload Query Count");
		}
		else {
			return 0;
		}
	}

	public virtual void SetAutoUploadQueryCount(int count) {
		PlayerPrefs.SetInt("Auto Upload Query Count", count);
	}
	
	/// <summary>
	/// Deletes 22 statistic keys for the name: 13 lifetime ones and 9 per-game "Current" ones. Then
	/// it removes the name from the Names list. Score, Current Score, Zip Code, Email, Default Name
	/// and the Last Computer keys for that name are left in place.
	/// </summary>
	public virtual void DeleteProfile(string key) {
		if(PlayerPrefs.HasKey(key+" Games Played"))          PlayerPrefs.DeleteKey(key+" Games Played");
		if(PlayerPrefs.HasKey(key+" Games Won"))             PlayerPrefs.DeleteKey(key+" Games Won");
		if(PlayerPrefs.HasKey(key+" Over Times Played"))     PlayerPrefs.DeleteKey(key+" Over Times Played");
		if(PlayerPrefs.HasKey(key+" Over Times Won"))        PlayerPrefs.DeleteKey(key+" Over Times Won");
		if(PlayerPrefs.HasKey(key+" Shots"))                 PlayerPrefs.DeleteKey(key+" Shots");
		if(PlayerPrefs.HasKey(key+" Great Shots"))           PlayerPrefs.DeleteKey(key+" Great Shots");
		if(PlayerPrefs.HasKey(key+" Excellent Shots"))       PlayerPrefs.DeleteKey(key+" Excellent Shots");
		if(PlayerPrefs.HasKey(key+" Lob Shots"))             PlayerPrefs.DeleteKey(key+" Lob Shots");
		if(PlayerPrefs.HasKey(key+" Lob Success Shots"))     PlayerPrefs.DeleteKey(key+" Lob Success Shots");
		if(PlayerPrefs.HasKey(key+" Throw Shots"))           PlayerPrefs.DeleteKey(key+" Throw Shots");
		if(PlayerPrefs.HasKey(key+" Throw Success Shots"))   PlayerPrefs.DeleteKey(key+" Throw Success Shots");
		if(PlayerPrefs.HasKey(key+" Bounce Shots"))          PlayerPrefs.DeleteKey(key+" Bounce Shots");
		if(PlayerPrefs.HasKey(key+" Bounce Success Shots"))  PlayerPrefs.DeleteKey(key+" Bounce Success Shots");
		
		if(PlayerPrefs.HasKey(key+" Current Shots"))                 PlayerPrefs.DeleteKey(key+" Current Shots");
		if(PlayerPrefs.HasKey(key+" Current Great Shots"))           PlayerPrefs.DeleteKey(key+" Current Great Shots");
		if(PlayerPrefs.HasKey(key+" Current Excellent Shots"))       PlayerPrefs.DeleteKey(key+" Current Excellent Shots");
		if(PlayerPrefs.HasKey(key+" Current Lob Shots"))             PlayerPrefs.DeleteKey(key+" Current Lob Shots");
		if(PlayerPrefs.HasKey(key+" Current Lob Success Shots"))     PlayerPrefs.DeleteKey(key+" Current Lob Success Shots");
		if(PlayerPrefs.HasKey(key+" Current Throw Shots"))           PlayerPrefs.DeleteKey(key+" Current Throw Shots");
		if(PlayerPrefs.HasKey(key+" Current Throw Success Shots"))   PlayerPrefs.DeleteKey(key+" Current Throw Success Shots");
		if(PlayerPrefs.HasKey(key+" Current Bounce Shots"))          PlayerPrefs.DeleteKey(key+" Current Bounce Shots");
		if(PlayerPrefs.HasKey(key+" Current Bounce Success Shots"))  PlayerPrefs.DeleteKey(key+" Current Bounce Success Shots");
		
		
		// The list is rebuilt from GetNames, so the stored string comes back sorted and without
		// empty entries or any of the fixed names GetNames skips. For example, "C,A,B," with key
		// "A" becomes "B,C,".
		string[] names = GetNames();
		
		string newNames = string.Empty;
		for(int i=0; i<names.Length; i++) {
			if(names[i] != key)
				newNames += names[i]+",";
		}
		// Every kept name is followed by a comma, which preserves the trailing comma that GetNames
		// relies on when it skips the last split piece.
		PlayerPrefs.SetString("Names", newNames);
	}
	
	/// <summary>
	/// Adds the given deltas to the stored win totals for the name and registers the name in Names.
	/// For example, a stored Games Played of 5 and a gamesPlayed of 1 give 6. Zero deltas leave the
	/// totals unchanged but still write every key.
	/// </summary>
	public virtual void ReCalculateWins(string name, int gamesPlayed, int gameWins, int overTimesPlayed, int overTimeWins) {
		// This is the starting list when no Names key exists yet. The first player recorded then
		// already appears in it, so the duplicate check below adds nothing and the stored list
		// becomes "name,".
		string names = name+",";
		int currentGamesPlayed=0, currentGameWins=0;
		int currentOTPlayed=0, currentOTWins=0;
		
		if(PlayerPrefs.HasKey("Names"))
			names = PlayerPrefs.GetString("Names");
		
		if(PlayerPrefs.HasKey(name+" Games Played")) 
			currentGamesPlayed = PlayerPrefs.GetInt(name+" Games Played");
		
		if(PlayerPrefs.HasKey(name+" Games Won"))        
			currentGameWins    = PlayerPrefs.GetInt(name+" Games Won");
		
		if(PlayerPrefs.HasKey(name+" Over Times Played"))
			currentOTPlayed    = PlayerPrefs.GetInt(name+" Over Times Played");
		
		if(PlayerPrefs.HasKey(name+" Over Times Won"))   
			currentOTWins      = PlayerPrefs.GetInt(name+" Over Times Won"); 

		// This check keeps the name from being appended twice to a list that already holds it.
		if(("," + names).IndexOf("," + name + ",") < 0) {
			// The trailing comma keeps the list in the "a,b," form that GetNames and the duplicate
			// check expect.
			names += name+",";
		}
		
		currentGamesPlayed += gamesPlayed;
		currentGameWins    += gameWins;
		currentOTPlayed    += overTimesPlayed;
		currentOTWins      += overTimeWins;
		
		// The Names string and all four totals are written back even when nothing changed.
		PlayerPrefs.SetString("Names", names);
		PlayerPrefs.SetInt(name+" Games Played", currentGamesPlayed);
		PlayerPrefs.SetInt(name+" Games Won", currentGameWins);
		PlayerPrefs.SetInt(name+" Over Times Played", currentOTPlayed);
		PlayerPrefs.SetInt(name+" Over Times Won", currentOTWins);
	}
	
	/// <summary>
	/// Uses the same read, add and write pattern as ReCalculateWins for nine shot kinds. Each delta
	/// is applied twice, once to the lifetime key and once to the matching "Current" key. For
	/// example, lifetime Shots 40, Current Shots 3 and shots 2 give 42 and 5.
	/// </summary>
	public virtual void ReCalculateShots(string name, int shots, int greatShots, int excellentShots, int lobShots, int lobSuccessShots, int throwShots, int throwSuccessShots, int bounceShots, int bounceSuccessShots) {
		string names = name+",";
		int currentShots=0, currentGreatShots=0;
		int currentExcellentShots=0, currentLobShots=0;
		int currentLobSuccessShots=0, currentThrowShots=0;
		int currentThrowSuccessShots=0, currentBounceShots=0;
		int currentBounceSuccessShots=0, currentGameShots=0;
		int currentGameGreatShots=0, currentGameExcellentShots=0;
		int currentGameLobShots=0, currentGameLobSuccessShots=0;
		int currentGameThrowShots=0, currentGameThrowSuccessShots=0;
		int currentGameBounceShots=0, currentGameBounceSuccessShots=0;
		
		if(PlayerPrefs.HasKey("Names"))
			names = PlayerPrefs.GetString("Names");
		
		if(PlayerPrefs.HasKey(name+" Shots")) 
			currentShots = PlayerPrefs.GetInt(name+" Shots");
		
		if(PlayerPrefs.HasKey(name+" Great Shots"))        
			currentGreatShots = PlayerPrefs.GetInt(name+" Great Shots");
		
		if(PlayerPrefs.HasKey(name+" Excellent Shots"))
			currentExcellentShots = PlayerPrefs.GetInt(name+" Excellent Shots");
		
		if(PlayerPrefs.HasKey(name+" Lob Shots")) 
			currentLobShots = PlayerPrefs.GetInt(name+" Lob Shots");
		
		if(PlayerPrefs.HasKey(name+" Lob Success Shots"))        
			currentLobSuccessShots = PlayerPrefs.GetInt(name+" Lob Success Shots");
		
		if(PlayerPrefs.HasKey(name+" Throw Shots"))
			currentThrowShots = PlayerPrefs.GetInt(name+" Throw Shots");
		
		if(PlayerPrefs.HasKey(name+" Throw Success Shots")) 
			currentThrowSuccessShots = PlayerPrefs.GetInt(name+" Throw Success Shots");
		
		if(PlayerPrefs.HasKey(name+" Bounce Shots"))        
			currentBounceShots = PlayerPrefs.GetInt(name+" Bounce Shots");
		
		if(PlayerPrefs.HasKey(name+" Bounce Success Shots"))
			currentBounceSuccessShots = PlayerPrefs.GetInt(name+" Bounce Success Shots");






		// The per-game counters are read here. Because NotifyNewGame sets them to 0, they hold
		// only the deltas added since the last reset.
		if(PlayerPrefs.HasKey(name+" Current Shots")) 
			currentGameShots = PlayerPrefs.GetInt(name+" Current Shots");
		
		if(PlayerPrefs.HasKey(name+" Current Great Shots"))        
			currentGameGreatShots = PlayerPrefs.GetInt(name+" Current Great Shots");
		
		if(PlayerPrefs.HasKey(name+" Current Excellent Shots"))
			currentGameExcellentShots = PlayerPrefs.GetInt(name+" Current Excellent Shots");
		
		if(PlayerPrefs.HasKey(name+" Current Lob Shots")) 
			currentGameLobShots = PlayerPrefs.GetInt(name+" Current Lob Shots");
		
		if(PlayerPrefs.HasKey(name+" Current Lob Success Shots"))        
			currentGameLobSuccessShots = PlayerPrefs.GetInt(name+" Current Lob Success Shots");
		
		if(PlayerPrefs.HasKey(name+" Current Throw Shots"))
			currentGameThrowShots = PlayerPrefs.GetInt(name+" Current Throw Shots");
		
		if(PlayerPrefs.HasKey(name+" Current Throw Success Shots")) 
			currentGameThrowSuccessShots = PlayerPrefs.GetInt(name+" Current Throw Success Shots");
		
		if(PlayerPrefs.HasKey(name+" Current Bounce Shots"))        
			currentGameBounceShots = PlayerPrefs.GetInt(name+" Current Bounce Shots");
		
		if(PlayerPrefs.HasKey(name+" Current Bounce Success Shots"))
			currentGameBounceSuccessShots = PlayerPrefs.GetInt(name+" Current Bounce Success Shots");
	

		if(names != null) {
			// The leading comma added on both sides makes every entry, including the first, match
			// only as a whole name. With "AB,B," and name "A", the text ",AB,B," has no ",A,", so
			// "A" is appended.
			if(("," + names).IndexOf("," + name + ",") < 0) {
				names += name+",";
			}
		}
		
		// Lifetime totals take the same deltas as the per-game counters below. Negative arguments
		// lower both.
		currentShots += shots;
		currentGreatShots += greatShots;
		currentExcellentShots += excellentShots;
		currentLobShots += lobShots;
		currentLobSuccessShots += lobSuccessShots;
		currentThrowShots += throwShots;
		currentThrowSuccessShots += throwSuccessShots;
		currentBounceShots += bounceShots;
		currentBounceSuccessShots += bounceSuccessShots;
		
		
		currentGameShots += shots;
		currentGameGreatShots += greatShots;
		currentGameExcellentShots += excellentShots;
		currentGameLobShots += lobShots;
		currentGameLobSuccessShots += lobSuccessShots;
		currentGameThrowShots += throwShots;
		currentGameThrowSuccessShots += throwSuccessShots;
		currentGameBounceShots += bounceShots;
		currentGameBounceSuccessShots += bounceSuccessShots;
	
		// Names is saved before the counters, just as ReCalculateWins does.
		PlayerPrefs.SetString("Names", names);
		
		// Lifetime keys, which DeleteProfile and EraseAllData remove. NotifyNewGame leaves them
		// alone.
		PlayerPrefs.SetInt(name+" Shots", currentShots);
		PlayerPrefs.SetInt(name+" Great Shots", currentGreatShots);
		PlayerPrefs.SetInt(name+" Excellent Shots", currentExcellentShots);
		PlayerPrefs.SetInt(name+" Lob Shots", currentLobShots);
		PlayerPrefs.SetInt(name+" Lob Success Shots", currentLobSuccessShots);
		PlayerPrefs.SetInt(name+" Throw Shots", currentThrowShots);
		PlayerPrefs.SetInt(name+" Throw Success Shots", currentThrowSuccessShots);
		PlayerPrefs.SetInt(name+" Bounce Shots", currentBounceShots);
		PlayerPrefs.SetInt(name+" Bounce Success Shots", currentBounceSuccessShots);
		
		// Per-game keys, which NotifyNewGame sets back to 0.
		PlayerPrefs.SetInt(name+" Current Shots", currentGameShots);
		PlayerPrefs.SetInt(name+" Current Great Shots", currentGameGreatShots);
		PlayerPrefs.SetInt(name+" Current Excellent Shots", currentGameExcellentShots);
		PlayerPrefs.SetInt(name+" Current Lob Shots", currentGameLobShots);
		PlayerPrefs.SetInt(name+" Current Lob Success Shots", currentGameLobSuccessShots);
		PlayerPrefs.SetInt(name+" Current Throw Shots", currentGameThrowShots);
		PlayerPrefs.SetInt(name+" Current Throw Success Shots", currentGameThrowSuccessShots);
		PlayerPrefs.SetInt(name+" Current Bounce Shots", currentGameBounceShots);
		PlayerPrefs.SetInt(name+" Current Bounce Success Shots", currentGameBounceSuccessShots);
	}
	
		
	/// <summary>
	/// Zeroes only the nine per-game shot counters. Lifetime shots, win totals and scores stay as
	/// they were.
	/// </summary>
	public virtual void NotifyNewGame(string name) {		
		PlayerPrefs.SetInt(name+" Current Shots", 0);
		PlayerPrefs.SetInt(name+" Current Great Shots", 0);
		PlayerPrefs.SetInt(name+" Current Excellent Shots", 0);
		PlayerPrefs.SetInt(name+" Current Lob Shots", 0);
		PlayerPrefs.SetInt(name+" Current Lob Success Shots", 0);
		PlayerPrefs.SetInt(name+" Current Throw Shots", 0);
		PlayerPrefs.SetInt(name+" Current Throw Success Shots", 0);
		PlayerPrefs.SetInt(name+" Current Bounce Shots", 0);
		PlayerPrefs.SetInt(name+" Current Bounce Success Shots", 0);
	}
	
	/// <summary>
	/// Passing all-zero deltas keeps any existing totals. The name is added to Names, and every win
	/// and shot key is written with its old value or 0, so the getters afterwards find stored keys.
	/// </summary>
	public virtual void CreateRecord(string name) {
		ReCalculateWins(name, 0, 0, 0, 0);	
		ReCalculateShots(name, 0, 0, 0, 0, 0, 0, 0, 0, 0);
	}
	
	/// <summary>
	/// The zip code and email are stored under the key followed by " Zip Code" and " Email".
	/// GetProfileZipCode and GetProfileEmail read these back.
	/// </summary>
	public virtual void CreateProfileRecord(string key, string zipCode, string email) {
		
		SetProfileName(key);
		SetProfileZipCode(key, zipCode);
		SetProfileEmail(key, email);
		
	}
	
	public virtual void SetProfileZipCode(string key, string zipCode) {
		PlayerPrefs.SetString(key+" Zip Code", zipCode);
	}
	
	public virtual void SetProfileEmail(string key, string email) {
		PlayerPrefs.SetString(key+" Email", email);
	}
	
	public virtual void SetProfileName(string key) {		
		return;
	}

	/// <summary>
	/// Reads the global "profileName" key rather than a per-name key, and returns an empty string
	/// when it is missing.
	/// </summary>
	public virtual string GetProfileName() {
		if(PlayerPrefs.HasKey("profileName")) {
			return PlayerPrefs.GetString("profileName");
		}
		else {
			return string.Empty;
		}		
	}
	
	/// <summary>
	/// Returns an empty string when the key is missing, so a stored empty value and an absent one
	/// look the same.
	/// </summary>
	public virtual string GetProfileZipCode(string name) {		
		if(PlayerPrefs.HasKey(name+" Zip Code")) {
			return PlayerPrefs.GetString(name+" Zip Code");
		}
		else {
			return string.Empty;
		}
	}
	
	public virtual string GetProfileEmail(string name) {
		if(PlayerPrefs.HasKey(name+" Email")) {
			return PlayerPrefs.GetString(name+" Email");
		}
		else {
			return string.Empty;
		}
	}

	/// <summary>
	/// Only the two slot names "RightPlayer1" and "LeftPlayer1" give a non-empty result. Any other
	/// argument returns an empty string.
	/// </summary>
	public virtual string GetDefaultName(string name) {	
		if(name == "RightPlayer1") {
			string s = GetProfileName();
			// GetString returns an empty string for a missing key, so the lookup order is the
			// profile name, then "RightPlayer1 Default Name", then the fixed fallback.
			if(s == string.Empty) s = PlayerPrefs.GetString(name+" Default Name");
			return (s != string.Empty) ? s : "Barney";
		}
		else if(name == "LeftPlayer1") {
			// The left slot always returns the same fixed name and ignores anything stored by
			// SetDefaultName.
			return "Gordon";
		}
		else {
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Only the "RightPlayer1" key is read back, through GetDefaultName.
	/// </summary>
	public virtual void SetDefaultName(string key, string name) {
		PlayerPrefs.SetString(key+" Default Name", name);
	}
	
	/// <summary>
	/// Returns null when Names was never written. Otherwise it returns a sorted array, which may be
	/// empty.
	/// </summary>
	public virtual string[] GetNames() {
		string[] names = null;
		
		if(PlayerPrefs.HasKey("Names")) {
			string nameString = PlayerPrefs.GetString("Names");
			// Splitting on a comma turns a list that ends with a comma into pieces whose last
			// element is empty.
			string[] tmpNames = System.Text.RegularExpressions.Regex.Split(nameString, ",");
			
			ArrayList nameList = new ArrayList();
		
			
			// The loop stops one short of the end to skip that empty last piece. For example,
			// "B,A," splits to ["B","A",""], only indexes 0 and 1 are read, and the result is
			// sorted to ["A","B"].
			for(int i=0; i<tmpNames.Length-1; i++) {
				// Empty entries and a fixed set of names are dropped here. They never reach
				// callers, and DeleteProfile removes them from the stored list.
				if(tmpNames[i] == string.Empty || tmpNames[i] == "Sue" || tmpNames[i] == "Ashley" || tmpNames[i] == "Laura" ||
						tmpNames[i] == "Chris" || tmpNames[i] == "Tiffany" || tmpNames[i] == "Brittney" || tmpNames[i] == "Devin" ||
						tmpNames[i] == "Scarlet" || tmpNames[i] == "Cody" || tmpNames[i] == "Josh" || tmpNames[i] == "Corey")
					continue;

				nameList.Add(tmpNames[i]);
			}
			
			// ArrayList.Sort uses the default comparer, which compares strings by the current
			// culture.
			nameList.Sort();			
			names = nameList.ToArray(typeof(string)) as string[];		
			
			return names;
		}
		else {
			return names;
		}
	}
	
	/// <summary>
	/// Win and overtime totals read 0 for a name with no record. ReCalculateWins and CreateRecord
	/// are the methods that write these keys.
	/// </summary>
	public virtual int GetGamesPlayed(string name) {
		if(PlayerPrefs.HasKey(name+" Games Played")) {
			return PlayerPrefs.GetInt(name+" Games Played");
		}
		else {
			return 0;
		}
	}
								   
	public virtual int GetGamesWon(string name) {
		if(PlayerPrefs.HasKey(name+" Games Won")) {
			return PlayerPrefs.GetInt(name+" Games Won");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetOverTimesPlayed(string name) {
		if(PlayerPrefs.HasKey(name+" Over Times Played")) {
			return PlayerPrefs.GetInt(name+" Over Times Played");
		}
		else {
			return 0;
		}		
	}
	
	public virtual int GetOverTimesWon(string name) {
		if(PlayerPrefs.HasKey(name+" Over Times Won")) {
			return PlayerPrefs.GetInt(name+" Over Times Won");
		}
		else {
			return 0;
		}
	}
	
	/// <summary>
	/// Lifetime shot totals. Only ReCalculateShots adds to them, and only DeleteProfile and
	/// EraseAllData remove them.
	/// </summary>
	public virtual int GetShots(string name) {
		if(PlayerPrefs.HasKey(name+" Shots")) {
			return PlayerPrefs.GetInt(name+" Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetGreatShots(string name) {
		if(PlayerPrefs.HasKey(name+" Great Shots")) {
			return PlayerPrefs.GetInt(name+" Great Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetExcellentShots(string name) {
		if(PlayerPrefs.HasKey(name+" Excellent Shots")) {
			return PlayerPrefs.GetInt(name+" Excellent Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetLobShots(string name) {
		if(PlayerPrefs.HasKey(name+" Lob Shots")) {
			return PlayerPrefs.GetInt(name+" Lob Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetLobSuccessShots(string name) {
		if(PlayerPrefs.HasKey(name+" Lob Success Shots")) {
			return PlayerPrefs.GetInt(name+" Lob Success Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetThrowShots(string name) {
		if(PlayerPrefs.HasKey(name+" Throw Shots")) {
			return PlayerPrefs.GetInt(name+" Throw Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetThrowSuccessShots(string name) {
		if(PlayerPrefs.HasKey(name+" Throw Success Shots")) {
			return PlayerPrefs.GetInt(name+" Throw Success Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetBounceShots(string name) {
		if(PlayerPrefs.HasKey(name+" Bounce Shots")) {
			return PlayerPrefs.GetInt(name+" Bounce Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetBounceSuccessShots(string name) {
		if(PlayerPrefs.HasKey(name+" Bounce Success Shots")) {
			return PlayerPrefs.GetInt(name+" Bounce Success Shots");
		}
		else {
			return 0;
		}
	}
	
	/// <summary>
	/// Per-game counters. They match the lifetime ones except that NotifyNewGame resets them to 0.
	/// </summary>
	public virtual int GetCurrentShots(string name) {
		if(PlayerPrefs.HasKey(name+" Current Shots")) {
			return PlayerPrefs.GetInt(name+" Current Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetCurrentGreatShots(string name) {
		if(PlayerPrefs.HasKey(name+" Current Great Shots")) {
			return PlayerPrefs.GetInt(name+" Current Great Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetCurrentExcellentShots(string name) {
		if(PlayerPrefs.HasKey(name+" Current Excellent Shots")) {
			return PlayerPrefs.GetInt(name+" Current Excellent Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetCurrentLobShots(string name) {
		if(PlayerPrefs.HasKey(name+" Current Lob Shots")) {
			return PlayerPrefs.GetInt(name+" Current Lob Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetCurrentLobSuccessShots(string name) {
		if(PlayerPrefs.HasKey(name+" Current Lob Success Shots")) {
			return PlayerPrefs.GetInt(name+" Current Lob Success Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetCurrentThrowShots(string name) {
		if(PlayerPrefs.HasKey(name+" Current Throw Shots")) {
			return PlayerPrefs.GetInt(name+" Current Throw Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetCurrentThrowSuccessShots(string name) {
		if(PlayerPrefs.HasKey(name+" Current Throw Success Shots")) {
			return PlayerPrefs.GetInt(name+" Current Throw Success Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetCurrentBounceShots(string name) {
		if(PlayerPrefs.HasKey(name+" Current Bounce Shots")) {
			return PlayerPrefs.GetInt(name+" Current Bounce Shots");
		}
		else {
			return 0;
		}
	}
	
	public virtual int GetCurrentBounceSuccessShots(string name) {
		if(PlayerPrefs.HasKey(name+" Current Bounce Success Shots")) {
			return PlayerPrefs.GetInt(name+" Current Bounce Success Shots");
		}
		else {
			return 0;
		}
	}
		
	/// <summary>
	/// Returns -1 when nothing is stored, so callers can tell "no opponent recorded" apart from
	/// computer number 0.
	/// </summary>
	public virtual int GetLastComputerVS(string name) {
		if(PlayerPrefs.HasKey(name+" Last Computer VS")) {
			return PlayerPrefs.GetInt(name+" Last Computer VS");
		}
		return -1;
	}
	
	public virtual void SetLastComputerVS(string name, int cpu) {
		PlayerPrefs.SetInt(name+" Last Computer VS", cpu);
	}
		
	/// <summary>
	/// A missing key reads as false, unlike the default-on settings flags.
	/// </summary>
	public virtual bool GetLastComputerWin(string name) {
		return PlayerPrefs.HasKey(name+" Last Computer Win") && PlayerPrefs.GetInt(name+" Last Computer Win") == 1;
	}
	
	/// <summary>
	/// Stores 1 for a win and 0 otherwise, matching the == 1 test in GetLastComputerWin.
	/// </summary>
	public virtual void SetLastComputerWin(string name, bool didWin) {
		int winValue = 0;
		if(didWin == true) {
			winValue = 1;
		}
		PlayerPrefs.SetInt(name+" Last Computer Win", winValue);
	}

	/// <summary>
	/// Read the music flag before DeleteAll, because DeleteAll wipes every key, including this one.
	/// It is kept as GetMusicOn reads it, so a choice never stored stays on after the erase.
	/// </summary>
	public virtual void EraseAllData() {
		// The value is taken through GetMusicOn, so an unset flag is written back as 1.
		int musicOn = GetMusicOn() ? 1 : 0;
		
		PlayerPrefs.DeleteAll();
		
		PlayerPrefs.SetInt("Music On",musicOn);
	}
	
	/// <summary>
	/// Defaults to on while unset. Once a value is stored, only 1 reads as on.
	/// </summary>
	public virtual bool GetUseTracer() {
		return (!PlayerPrefs.HasKey("Use Tracer")) || PlayerPrefs.GetInt("Use Tracer") == 1;
	}
	
	public virtual void SetUseTracer(bool on) {
		if(on) {
			PlayerPrefs.SetInt("Use Tracer", 1);
		}
		else {
			PlayerPrefs.SetInt("Use Tracer", 0);
		}		
	}
	
	/// <summary>
	/// Returns 2.0 until a speed is stored, then returns the stored float unchanged, with no range
	/// check.
	/// </summary>
	public virtual float GetGameSpeed() {
		if(!PlayerPrefs.HasKey("Game Speed"))
			return 2.0f;
		
		return PlayerPrefs.GetFloat("Game Speed");
	}
	
	public virtual void SetGameSpeed(float gameSpeed) {
		PlayerPrefs.SetFloat("Game Speed", gameSpeed);
	}
	
	/// <summary>
	/// Returns an empty string until the key exists.
	/// </summary>
	public virtual string GetLastGameTypePlayed() {
		if(PlayerPrefs.HasKey("Last Game Type Played")) {
			return PlayerPrefs.GetString("Last Game Type Played");
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// The key is "CPU Defeated " followed by the number, so cpu 3 uses "CPU Defeated 3". A missing
	/// key counts as not defeated.
	/// </summary>
	public virtual bool GetIsComputerDefeated(int cpu) {
		if(PlayerPrefs.HasKey("CPU Defeated "+cpu.ToString())) {
			int val = PlayerPrefs.GetInt("CPU Defeated "+cpu.ToString());
			return val == 1;
		}
		return false;
	}
	
	/// <summary>
	/// Stores 1 or 0 under the same per-number key that GetIsComputerDefeated reads.
	/// </summary>
	public virtual void SetIsComputerDefeated(int cpu, bool defeated) {
		if(defeated) {
			PlayerPrefs.SetInt("CPU Defeated "+cpu.ToString(), 1);
		}
		else {
			PlayerPrefs.SetInt("CPU Defeated "+cpu.ToString(), 0);
		}
		
	}
	
	/// <summary>
	/// The key is "Table " followed by the number, so table 2 uses "Table 2". Storing false writes
	/// 0 rather than deleting the key.
	/// </summary>
	public virtual void SetIsTableUnlocked(int table, bool u) {
		if(u) {
			PlayerPrefs.SetInt("Table "+table.ToString(), 1);
		}
		else {
			PlayerPrefs.SetInt("Table "+table.ToString(), 0);
		}
	}
	
	/// <summary>
	/// A table counts as locked unless a 1 is stored for its number.
	/// </summary>
	public virtual bool GetIsTableUnlocked(int table) {
		return (PlayerPrefs.HasKey("Table "+table.ToString())) && PlayerPrefs.GetInt("Table "+table.ToString()) == 1;
	}
}
