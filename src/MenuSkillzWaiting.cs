/*
 * Runs the Skillz screens by polling PlayerPrefs flags every frame and acting on each one. The
 * flags start a new match, restore a match in progress from the stored GameData string, show a
 * "replay unavailable" alert, or exit to the Splash menu. Each branch clears its own trigger flag,
 * so it runs once each time the flag is raised. The Android alert listener and OnGUI are linked
 * through the skillzReview2 key: pressing the alert's " OK " button makes OnGUI show a back
 * button. GetValues supplies a fixed two-player setup to the menu system.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/MenuSkillzWaiting")]
public class MenuSkillzWaiting : MyMenu
{
	
	bool shouldDraw;
	bool internet = true;
	/// <summary>
	/// Per-seat settings for four seats, read by GetValues under 1-based keys. The code here
	/// changes only seat 0 (made human in both match paths) and the difficulty of seat 1 (reset to
	/// 0 on exit).
	/// </summary>
	int[] playerAIDifficulty = new[] { 0, 0, 0, 0 };
	bool[] playerIsHuman = new[] { false, false, false, false };
	GameRules gameRules;
	string profileNameA;
	string gameTypeCreated;
	int numberOfPlayers, cupStyle, typeOfTwoPlayer;
	bool isConnectedToInternet;
	
	public int counter2, counter, skillzLevel;
	public float width, height;
	public float center;
	
	/// <summary>
	/// Back-button rect that OnGUI draws during a review. It is computed once in the constructor
	/// from the screen size.
	/// </summary>
	Rect exit;
	
	public Texture exitTexture;
	
	WebController webController;
	
	// Use this for initialization
	public MenuSkillzWaiting() : base()
	{
		// Button is 45% of the screen width with a 3.15:1 aspect ratio. Example on a 1080x1920
		// screen: width 486, height about 154.3, center = 960 - 77.1 + 102.9 = 985.7.
		// Screen.height / 2 is integer division.
		width = Screen.width * 0.45f;
		height = width / 3.15f;
		center = Screen.height / 2 - height / 2 + height / 1.5f;
		
		exit = new Rect(Screen.width / 2 - width / 2, center, width, height);
	}
	
	public override void Awake ()
	{
		base.Awake ();
		// Stays false until one of the match paths in Update raises it just before calling
		// SetUpMatch.
		useValues = false;
		profileNameA = PlayerPrefs.GetString("profileName");
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		webController = GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
		
		counter = 0;
	}
	
	public virtual void Start ()
	{
		// Subscribed here and removed in OnDestroy, so an alert button press reaches this menu as
		// long as the object lives.
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
	}

	public virtual void OnDestroy()
	{
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
	}
	
	public virtual void alertButtonClicked( string text )
	{
		// The label, spaces included, must match the button text passed to showAlert in the replay
		// branch of Update. Only that button sets skillzReview2, which makes OnGUI show the back
		// button.
		if (text == " OK ")
		{
			PlayerPrefs.SetInt("skillzReview2", 1);
		}
	}
	
	public virtual void Update ()
	{
		// The four flag checks run in order within one frame, so several flags raised together are
		// all handled in the same Update.
		if (PlayerPrefs.GetInt("skillzStartPlayingGame") == 1)
		{
			
			// GOOGLE ANALYTICS
			string tourneyName = PlayerPrefs.GetString("skillzTourneyName");
			webController.GoogleAnalytics("Navigation", "Skillz - Start New Match - " + tourneyName);
			
			// KILL STUFF
			PlayerPrefs.SetInt("skillzStartPlayingGame", 0);
			PlayerPrefs.SetInt("SkillzRebuttle", 0);
			
			PlayerPrefs.SetInt("cupsSunkSkillz", 0);
			PlayerPrefs.SetInt("skillzReview2", 0);
			PlayerPrefs.SetInt("skillzReview", 0);
			
			PlayerPrefs.SetInt("skillzBloodAlcoholContent", 0);
			PlayerPrefs.SetString("canRerack", "false");
			
			print ("INSIDE START PLAYING NEW GAME - KILL GAMEDATA ");
			PlayerPrefs.SetString("GameData", string.Empty);
			
			string aAvatar = "";
			Texture2D aSwapTexture = null;
			Texture2D aAvatarTexture = null;
			
			// Overwrites the AI image's current texture in place with the blank resource. The two
			// 512x512 SetPixels copies cover rows 0–511 and 512–1023, and Apply uploads the
			// change.
			MeshRenderer playerAIObject = GameObject.Find("aiPlayerImage").GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			aSwapTexture  = playerAIObject.material.mainTexture as Texture2D;
			aAvatar = "playerAI/blank";
			aAvatarTexture = Resources.Load(aAvatar) as Texture2D;
			aSwapTexture.SetPixels(0,0,512,512,aAvatarTexture.GetPixels(0,0,512,512));
			aSwapTexture.SetPixels(0,512,512,512,aAvatarTexture.GetPixels(0,512,512,512));
			aSwapTexture.Apply();
			
			MeshRenderer renderer = GameObject.Find("skillzPlayerImage").GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			
			Texture2D avatarTexture;
			avatarTexture				         = null; 
            // A 4x4 placeholder that LoadImageIntoTexture resizes to the downloaded image. The
            // empty loop that follows keeps this frame waiting until the download finishes.
            avatarTexture  						 = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			
			WWW www = new WWW("http://avatars.example/avatar_pending_generic_SKZ@2x.png");
			
			while (!www.isDone);
			
			www.LoadImageIntoTexture(avatarTexture);
		
			renderer.material.mainTexture = avatarTexture;
						
			gameRules.SetIsNetworkedGame(false);			
    		PlayerPrefs.SetInt("rerack", 0);
			PlayerPrefs.SetInt("OPrerack", 0);
			PlayerPrefs.SetInt("ran", 0);
		
			
			//Test Names
			dataController.SetDefaultName("RightPlayer1", "Player1");
			playerIsHuman[0] = true;

        	useValues = true;
	        // Match setup must come before switching to the Playing menu.
	        menuController.SetUpMatch(false, false);
	        menuController.SetMenu("Playing");
	        menuController.PlayClick();
			
		}	
		
		// Restores a match in progress. GameData fields are separated by '!!!', so splitting on
		// '!' leaves empty entries between values. The meaningful fields sit at indices 0, 3, 6,
		// 9, 12 and 15.
		if (PlayerPrefs.GetInt("skillzContinueGame") == 1)
		{
			// KILL STUFF
			PlayerPrefs.SetInt("skillzContinueGame", 0);
			
			PlayerPrefs.SetString("canRerack", "false");
			
			PlayerPrefs.SetInt("cupsSunkSkillz", 0);
			PlayerPrefs.SetInt("skillzBloodAlcoholContent", 0);
			PlayerPrefs.SetInt("skillzReview2", 0);
			PlayerPrefs.SetInt("skillzReview", 0);
			
			// GOOGLE ANALYTICS
			string tourneyName = PlayerPrefs.GetString("skillzTourneyName");
			webController.GoogleAnalytics("Navigation", "Skillz - Continued Match - " + tourneyName);
			
			string aAvatar;
			Texture2D aSwapTexture;
			Texture2D aAvatarTexture;
			
			aAvatar = "";
			aSwapTexture = null;
			aAvatarTexture = null;
			
			MeshRenderer playerAIObject = GameObject.Find("aiPlayerImage").GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			aSwapTexture  = playerAIObject.material.mainTexture as Texture2D;
			aAvatar = "playerAI/blank";
			aAvatarTexture = Resources.Load(aAvatar) as Texture2D;
			aSwapTexture.SetPixels(0,0,512,512,aAvatarTexture.GetPixels(0,0,512,512));
			aSwapTexture.SetPixels(0,512,512,512,aAvatarTexture.GetPixels(0,512,512,512));
			aSwapTexture.Apply();
			
			MeshRenderer renderer = GameObject.Find("skillzPlayerImage").GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			
			Texture2D avatarTexture;
			avatarTexture				         = null; 
            avatarTexture  						 = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			
			WWW www = new WWW(PlayerPrefs.GetString("skillzOpponentAvatar"));
			
			while (!www.isDone);
			
			www.LoadImageIntoTexture(avatarTexture);
		
			renderer.material.mainTexture = avatarTexture;
			
			string gameData = PlayerPrefs.GetString("GameData");
			print("GAMEDATA CONTINUE GAME (SKILZWAIT): " + gameData);
			string[] Params = gameData.Split(new[] { '!' });
			
			// int.Parse throws if the stored GameData is empty or its first field is not numeric.
			int serverSeed = int.Parse(Params[0]);
			
			typeOfTwoPlayer = -1;
		
			gameTypeCreated = "Custom";
			numberOfPlayers = 2;
			cupStyle = 1;
			
			playerIsHuman[0] = true;
			gameRules.SetIsNetworkedGame(false);
			
			//Test Names
			dataController.SetDefaultName("RightPlayer1", "Player1");
			useValues = true;
			
			menuController.SetUpMatch(false, false);
			Player LeftP = gameRules.GetPlayers()[0];			
			Player RightP = gameRules.GetPlayers()[1];
			
			float BloodAlcoholContent;
			BloodAlcoholContent = 0;
			
			// The digit markers 0, 1 and 2 show an overtime alert, then rewrite GameData with the
			// matching letter A, B or C and re-split it. The letter markers only set the drink
			// level. Because the letter is saved back, a later continue of the same overtime skips
			// the alert.
			string overtimeMarker = Params[3];
			
			if (overtimeMarker != string.Empty)
			{
				if (overtimeMarker == "0")
				{
					
					Prime31.EtceteraAndroid.showAlert("Overtime!",  " " + PlayerPrefs.GetString("skillzOpponentName") + " has hit all of thier Rebuttal Shots and forced the game into Overtime! 3 cups have been set up on each players side.", "Lets Do This!");
					
					// Traced through the split: seed at [0], "A" at [3], "3" at [6] and [12], and
					// Cup0XXX…Cup6XXX at [9] and [15]. Each side therefore restores seven sunk
					// cups, and with rerack "3" the seventh one triggers Rerack(3).
					gameData = serverSeed + "!!!A!!!3!!!Cup0XXXCup1XXXCup2XXXCup3XXXCup4XXXCup5XXXCup6XXX!!!3!!!Cup0XXXCup1XXXCup2XXXCup3XXXCup4XXXCup5XXXCup6XXX";
					
					PlayerPrefs.SetString("GameData", gameData);
					
					Params = gameData.Split(new[] { '!' });
					// Starting level per stage: overtime 2 * 0.0225 = 0.045, double overtime 6 *
					// 0.0225 = 0.135, triple overtime 0.17.
					RightP.bloodAlcoholContent = 2 * 0.0225f;
					BloodAlcoholContent = 2 * 0.0225f;
					
				}
				else if (overtimeMarker == "A")
				{
					
					RightP.bloodAlcoholContent = 2 * 0.0225f;
					BloodAlcoholContent = 2 * 0.0225f;
					
				}
				else if (overtimeMarker == "1")
				{
					Prime31.EtceteraAndroid.showAlert("Double Overtime!",  " " + PlayerPrefs.GetString("skillzOpponentName") + " has hit all of thier Rebuttal Shots and forced the game into Double Overtime! 3 cups have been set up on each players side.", "Here We Go Again!");
					
					gameData = serverSeed + "!!!B!!!3!!!Cup0XXXCup1XXXCup2XXXCup3XXXCup4XXXCup5XXXCup6XXX!!!3!!!Cup0XXXCup1XXXCup2XXXCup3XXXCup4XXXCup5XXXCup6XXX";
					
					PlayerPrefs.SetString("GameData", gameData);
					
					Params = gameData.Split(new[] { '!' });
					RightP.bloodAlcoholContent = 6 * 0.0225f;
					BloodAlcoholContent = 6 * 0.0225f;
				}
				else if (overtimeMarker == "B")
				{
					RightP.bloodAlcoholContent = 6 * 0.0225f;
					BloodAlcoholContent = 6 * 0.0225f;
				}
				else if (overtimeMarker == "2")
				{
					Prime31.EtceteraAndroid.showAlert("Triple Overtime!",  " " + PlayerPrefs.GetString("skillzOpponentName") + " has hit all of thier Rebuttal Shots and forced the game into Triple Overtime! If the winner isn't determined in Triple Overtime... the game will end in a draw!", "Its Go Time!");
					
					gameData = serverSeed + "!!!C!!!3!!!Cup0XXXCup1XXXCup2XXXCup3XXXCup4XXXCup5XXXCup6XXX!!!3!!!Cup0XXXCup1XXXCup2XXXCup3XXXCup4XXXCup5XXXCup6XXX";
					
					PlayerPrefs.SetString("GameData", gameData);
					
					Params = gameData.Split(new[] { '!' });
					RightP.bloodAlcoholContent = 0.17f;
					BloodAlcoholContent = 0.17f;
				}
				else if (overtimeMarker == "C")
				{
					RightP.bloodAlcoholContent = 0.17f;
					BloodAlcoholContent = 0.17f;
				}
			}
			else
			{
				RightP.bloodAlcoholContent = 0;
				BloodAlcoholContent = 0;
			}
			
			
			// Params[6] and Params[9] describe the right-hand side, whose cups are named "Right" +
			// cup name.
			string rerack = Params[6];
			string rerackCupNumbers = Params[9];
			int numSink;
			numSink = 0;
			
			PlayerPrefs.SetString("OPrerack", rerack.ToString());
			
		    // Splitting on 'X' leaves two empty strings between names, and the check below skips
		    // them.
		    string[] Cups = rerackCupNumbers.Split(new[] { 'X' });
			foreach (string CupNumber in Cups)
	        {	
				if(CupNumber != string.Empty)
				{
					GameObject cup = GameObject.Find("Right" + CupNumber);
					CupController CC;
					CC = null;
					CC = cup.GetComponentInChildren(typeof(CupController)) as CupController;
	
					CC.Sink();
					
					// Each restored right-side cup adds 0.015. Example: marker A with seven cups
					// gives 0.045 + 7 * 0.015 = 0.15.
					RightP.bloodAlcoholContent += 0.015f;
					BloodAlcoholContent += 0.015f;
					
					numSink++;	
	
					// The rerack fires when the sunk count plus the rerack size equals 10 (4+6,
					// 6+4, 7+3, 8+2). Reracks caused by right-side cups are applied to LeftP.
					if (numSink == 4 && rerack == "6")
					{
						LeftP.Rerack(6);
						Debug.Log("Player 2 RERACK: " + numSink + " | " + rerack);
					}
					else if (numSink == 6 && rerack == "4")
					{
						LeftP.Rerack(4);
						Debug.Log("Player 2 RERACK: " + numSink + " | " + rerack);
					}
					else if (numSink == 7 && rerack == "3")
					{
						LeftP.Rerack(3);
						Debug.Log("Player 2 RERACK: " + numSink + " | " + rerack);
					}
					else if (numSink == 8 && rerack == "2")
					{
						LeftP.Rerack(2);
						Debug.Log("Player 2 RERACK: " + numSink +" | " + rerack);
					}
				}
			}
			
			
			Debug.Log("SkillzBAC: " + BloodAlcoholContent);
			PlayerPrefs.SetFloat("skillzBloodAlcoholContent", BloodAlcoholContent);
			
			// Ten sunk right-side cups means every cup on that side is gone, which sets the
			// rebuttal flag.
			if (numSink == 10)
			{
				PlayerPrefs.SetInt("SkillzRebuttle", 1);
			}
			else
			{
				PlayerPrefs.SetInt("SkillzRebuttle", 0);
			}
			
			
			// Zeroes RightP's counters before the left-side loop calls SankCup, so what is
			// recorded there starts from zero. cupsSank is saved as cupsSunkSkillz at the end of
			// this block.
			RightP.cupsSank = 0;
            RightP.totalCupsSank = 0;
            RightP.numOfShotsSuccess = 0;
            RightP.numOfShots = 1;
			
			// Params[12] and Params[15] describe the left-hand side. Reracks caused by these cups
			// apply to RightP.
			string rerackL = Params[12];
			Debug.Log("rerack:" + rerackL);
			PlayerPrefs.SetString("rerack", rerackL.ToString());
			
			string rerackCupNumbersL = Params[15];
			
		    string[] CupsL = rerackCupNumbersL.Split(new[] { 'X' });
			int numSinkL;
			numSinkL = 0;
						
			foreach (string CupNumber in CupsL)
	        {	
				if(CupNumber != string.Empty)
				{
					GameObject cup = GameObject.Find("Left" + CupNumber);
					CupController CC;
					CC = null;
					CC = cup.GetComponentInChildren(typeof(CupController)) as CupController;
	
					CC.Sink();
					
					RightP.SankCup(true, cup);
					numSinkL++;	
					
					if (numSinkL == 4 && rerackL == "6")
					{
						RightP.Rerack(6);
						Debug.Log("Player 1 RERACK: " + numSinkL + " | " + rerackL);
					}
					else if (numSinkL == 6 && rerackL == "4")
					{
						RightP.Rerack(4);
						Debug.Log("Player 1 RERACK: " + numSinkL + " | " + rerackL);
					}
					else if (numSinkL == 7 && rerackL == "3")
					{
						RightP.Rerack(3);
						Debug.Log("Player 1 RERACK: " + numSinkL + " | " + rerackL);
					}
					else if (numSinkL == 8 && rerackL == "2")
					{
						RightP.Rerack(2);
						Debug.Log("Player 1 RERACK: " + numSinkL + " | " + rerackL);
					}
				}
			}
			
			// canRerack becomes "true" only when the left count is 4, 6, 7 or 8 and the stored
			// rerack did not match that count. rerackPos is then 10 minus the count. Example: 6
			// sunk with rerackL "3" gives canRerack true and rerackPos 4. Any other count keeps
			// the "false" set at the top of this block.
			switch (numSinkL)
			{
			case 4:
			case 6:
			case 7:
			case 8:
				if (numSinkL == 4 && rerackL == "6")
				{
					PlayerPrefs.SetString("canRerack", "false");
				}
				else if (numSinkL == 6 && rerackL == "4")
				{
					PlayerPrefs.SetString("canRerack", "false");
				}
				else if (numSinkL == 7 && rerackL == "3")
				{
					PlayerPrefs.SetString("canRerack", "false");
				}
				else if (numSinkL == 8 && rerackL == "2")
				{
					PlayerPrefs.SetString("canRerack", "false");
				}
				else
				{
					PlayerPrefs.SetString("canRerack", "true");
					Debug.Log("CAN RERACK");
					if (numSinkL == 4) {
						Debug.Log("rerackPos: 6");
						PlayerPrefs.SetInt("rerackPos", 6);
					}
					else if (numSinkL == 6) {
						Debug.Log("rerackPos: 4");
						PlayerPrefs.SetInt("rerackPos", 4);
					}
					else if (numSinkL == 7) {
						Debug.Log("rerackPos: 3");
						PlayerPrefs.SetInt("rerackPos", 3);
					}
					else if (numSinkL == 8) {
						Debug.Log("rerackPos: 2");
						PlayerPrefs.SetInt("rerackPos", 2);
					}
				}
				break;
			}
			//Parse CUPS ITS OVER
			PlayerPrefs.SetInt("cupsSunkSkillz", RightP.cupsSank);
			menuController.SetMenu("Playing");
		
		}
		
		if (PlayerPrefs.GetInt("skillzReview") == 1)
		{
			
			webController.GoogleAnalytics("Navigation", "Skillz - Press Replay");
			
			// The " OK " label is what alertButtonClicked matches on.
			Prime31.EtceteraAndroid.showAlert("Skillz Reply", "Replay is currently not available.",  " OK ");
			PlayerPrefs.SetInt("skillzReview", 0);
		}
		
		// Restores the intro AI image and the blank2 Skillz image, clears the Skillz keys, resets
		// seat 1's AI difficulty to 0 and returns to Splash.
		if (PlayerPrefs.GetInt("skillzExit") == 1)
		{
			print("BEGIN SKILLZ EXIT ");

			webController.GoogleAnalytics("Navigation", "Skillz - Pressed Exit");
			
			
			string aAvatar;
			Texture2D aSwapTexture;
			Texture2D aAvatarTexture;
			
			aAvatar = "";
			aSwapTexture = null;
			aAvatarTexture = null;
			
			
			MeshRenderer playerAIObject = GameObject.Find("aiPlayerImage").GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			aSwapTexture  = playerAIObject.material.mainTexture as Texture2D;
			aAvatar = "playerAI/Intro";
			aAvatarTexture = Resources.Load(aAvatar) as Texture2D;
			aSwapTexture.SetPixels(0,0,512,512,aAvatarTexture.GetPixels(0,0,512,512));
			aSwapTexture.SetPixels(0,512,512,512,aAvatarTexture.GetPixels(0,512,512,512));
			aSwapTexture.Apply();
			
			Texture2D tex;
			tex         = null; 
		
			
			MeshRenderer renderer = GameObject.Find("skillzPlayerImage").GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			aAvatar = "playerAI/blank2";
			tex = Resources.Load(aAvatar) as Texture2D;
		
			renderer.material.mainTexture = tex;
			
			Debug.Log("SKillz trying to exit");
			PlayerPrefs.SetInt("skillzExit", 0); 
			PlayerPrefs.SetInt("skillz", 0);
			PlayerPrefs.SetString("skillzLevel", "0");
			
			playerAIDifficulty[1] = 0;
            gameRules.SelectAiPlayer(playerAIDifficulty[1]);
			menuController.SetMenu("Splash");
		}
	}
	
	public override void OnGUI ()
	{		
		if (PlayerPrefs.GetInt("skillzReview2") == 1)
		{		
			// Visible only after the replay alert's OK button is pressed. Pressing it clears that
			// flag and sets reviewOver.
			if (GUI.Button(MyAnimations.SineInFromTop(exit, animationFrame), exitTexture, menuData.guiSkin.box))
			{	
				PlayerPrefs.SetInt("skillzReview2", 0);
				PlayerPrefs.SetInt("reviewOver", 1);
				webController.GoogleAnalytics("Navigation", "Skillz - Replay - Pressed Back");

			}
		}
		
		base.OnGUI ();
	}
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		internet = true;
		counter = 0;
		shouldDraw = true;
		
		webController.GoogleAnalytics("GamePlay", "Skillz - Menus Screens");
		
		// A local that hides the gameRules field, looked up again on every enable. The protocol is
		// set to SingleDevice each time the menu appears.
		GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		gameRules.SetProtocol("SingleDevice");
	}
	
	public override Hashtable GetValues ()
	{
		base.GetValues ();
		Hashtable h = new Hashtable();
		
		// Keys are 1-based, for example playerAIDifficulty1 to playerAIDifficulty4. Every seat
		// gets 2 reracks, and the remaining values are fixed for a two-player custom game.
		for(int i = 0; i < playerAIDifficulty.Length; i++)
		{
			h.Add("playerAIDifficulty" + (i+1).ToString(), playerAIDifficulty[i]);
		}
		for(int i = 0; i < playerIsHuman.Length; i++)
		{
			h.Add("playerIsHuman" + (i+1).ToString(), playerIsHuman[i]);
		}
		for(int i = 0; i < playerIsHuman.Length; i++)
		{
			h.Add("playerReracks" + (i+1).ToString(), 2);
		}
		h.Add("cupStyle", 1);
		h.Add("gameTypeCreated", "custom");
		h.Add("numberOfPlayers", 2);
		h.Add("typeOfTwoPlayer", -1);
		h.Add("findOrCreateServer", -1);
		h.Add("connectToIPAddress", string.Empty);
		h.Add("connectToPassword", string.Empty);
		
        return h;
	}
	
	public virtual void SetNetworkState(bool on)
	{
		// Only stores the flag; nothing shown here reads it.
		isConnectedToInternet = on;
	}
	
	public override void Main ()
	{
	}
	
}
