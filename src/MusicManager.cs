/*
 * Picks one music track for each game state and stops the others. SetGameState and SetUseMusic
 * only record the change and raise didStateChange. The next Update maps "Playing", "Options" and
 * "Paused" to the gameplay list, "GameOver" to the game-over list and any other state to the menu
 * list, then calls PlayMusic with that list's selected index. The music on/off flag is read from
 * DataController on the "GameControl" object at Start and on each state change.
 */
using UnityEngine;

[System.Serializable]
public class MusicManager : MonoBehaviour, ReceiveGameStates {
	public AudioSource[] menuMusic;
	public AudioSource[] gamePlayingMusic;
	public AudioSource[] gameOverMusic;
	
	[HideInInspector]
	public int menuMusicSetting;
	
	[HideInInspector]
	public int gamePlayingMusicSetting;
	
	[HideInInspector]
	public int gameOverMusicSetting;
	
	[HideInInspector]
	public bool shouldPlayMusic;

	private string gameState;
	
	/// <summary>
	/// Starts true, so the first Update picks music before any state arrives; gameState is then
	/// null, which selects the menu list.
	/// </summary>
	private bool didStateChange;
	private Player player;
	
	public void Awake() {
		didStateChange = true;
		shouldPlayMusic = true;
	}
	
	public void Start() {
		DataController dataController = GameObject.Find("GameControl").GetComponent(typeof(DataController)) as DataController;
		shouldPlayMusic = dataController.GetMusicOn();
	}

	public void Update() {
		if (didStateChange) {
			if (gameState == "Playing" || gameState == "Options" || gameState == "Paused")
				PlayMusic(gamePlayingMusic, gamePlayingMusicSetting);
			else if (gameState == "GameOver")
				PlayMusic(gameOverMusic, gameOverMusicSetting);
			else 
				PlayMusic(menuMusic, menuMusicSetting);
		}

		didStateChange = false;
	}
	
	public bool ShouldPlayMusic() {
		return shouldPlayMusic;
	}

	public void SetGameState(string currentState, string lastState) {		
		gameState = currentState;
		DataController dataController = GameObject.Find("GameControl").GetComponent(typeof(DataController)) as DataController;
		shouldPlayMusic = dataController.GetMusicOn();
		didStateChange = true;
	}

	public void SetUseMusic(bool use) {
		shouldPlayMusic = use;
		didStateChange = true;
	}

	public void PlayMusic(AudioSource[] music, int setting) {
		int ii;
		// An out-of-range setting leaves chosen null, so every source in all three lists is
		// stopped and nothing starts.
		AudioSource chosen = setting < music.Length ? music[setting] : null;
		for (ii = 0; ii < menuMusic.Length; ii++) {
			if (menuMusic[ii] == null) continue;
			// Stops every source except the chosen one, or all of them when music is off.
			if (menuMusic[ii] != chosen || shouldPlayMusic == false) menuMusic[ii].Stop();
		}
		for (ii = 0; ii < gamePlayingMusic.Length; ii++) {
			if (gamePlayingMusic[ii] == null) continue;
			if (gamePlayingMusic[ii] != chosen || shouldPlayMusic == false) gamePlayingMusic[ii].Stop();
		}
		for (ii = 0; ii < gameOverMusic.Length; ii++) {
			if (gameOverMusic[ii] == null) continue;
			if (gameOverMusic[ii] != chosen || shouldPlayMusic == false) gameOverMusic[ii].Stop();
		}
		
		// Play is called only when the chosen track is not already playing, so moving between
		// states that map to the same list does not restart it.
		if (setting < music.Length && music[setting] != null && music[setting].isPlaying == false && shouldPlayMusic == true) music[setting].Play();
	}
}
