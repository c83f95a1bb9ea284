/*
 * Drives the menu layer. It switches the game state, enables only the menus whose draw state
 * matches that state, and turns the values gathered from menus into a new match. Awake looks up
 * shared scene objects by name. Start disables every menu and then refreshes, and each OnGUI call
 * refreshes again, so menu visibility keeps following the state. SetMenu writes the state to the
 * game controller, while RefreshMenus compares against the state last delivered through
 * SetGameState. SetUpMatch merges menu values, derives cup counts and AI difficulty, and hands the
 * result to GameRules.
 */
using UnityEngine;
using System.Collections;
using System;


[System.Serializable]
[AddComponentMenu ("Scripts/Menus/MenuController")]
public class MenuController : MonoBehaviour, ReceiveGameStates
{
	/// <summary>
	/// Menus managed here; RefreshMenus enables or disables each one according to the state it
	/// reports it draws on.
	/// </summary>
	public MyMenu[]				menus;
	
	
	private	Hashtable			networkValues;
	/// <summary>
	/// Written only by SetGameState; RefreshMenus matches each menu's draw state against this
	/// value.
	/// </summary>
	private string				currentGameState;
	private string				lastGameState;
	/// <summary>
	/// RecalculateScreen sets this to 3, 4 or 5, and BeginGroup maps each index to the size of a
	/// centered square group.
	/// </summary>
	private int					resolutionIndex 		= 1;
	private string				originalState;
	private WebController 		webController;
	private	SettingsController	settingsController;
	private MenuData			menuData;
	private	CameraController	gameCamera;
	private GameController		gameController;
	private BallController		ball;
	private	DataController		dataController;
	private GameQualityController qualityController;
	private	int					throwStyle;
	private string             	gameUpdates;
    private bool                hasPlayedGameOverSound = false;
    private bool                shouldPlayMusic;
    private int                 numOfPlayers;
    private string              lastMenuState;
    private string              lastMenuStateSpecial = string.Empty;
    private string              lastGameTypeCreated;

	
	public virtual void Awake ( )
	{

		// Camera.main must exist here, and each Find below needs a scene object of exactly that
		// name; otherwise GetComponent is called on null and Awake fails.
		gameCamera = Camera.main.GetComponent( typeof(CameraController) ) as CameraController;
		RecalculateScreen();
        hasPlayedGameOverSound = false;

        numOfPlayers = 1;
        
        menuData = GameObject.Find("MenuData").GetComponent(typeof(MenuData)) as MenuData;
		settingsController = GameObject.Find("Settings").GetComponent(typeof(SettingsController)) as SettingsController;
		gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;

		dataController = GameObject.Find("GameControl").GetComponent(typeof(DataController)) as DataController;
		qualityController = GameObject.Find("QualityControl").GetComponent(typeof(GameQualityController)) as GameQualityController;
		ball = GameObject.Find("Ball").GetComponent(typeof(BallController)) as BallController;
        
        throwStyle = 0;

        lastGameTypeCreated = "Custom";
	}
	
	public virtual void Start ( )
	{
        shouldPlayMusic = false;
		// Captures the state the game controller is in before any menu changes it.
		originalState = gameController.GetGameState();
		
		// Every menu is switched off first, so RefreshMenus enables only the menus that match the
		// current state.
		DisableAllMenus();
		RefreshMenus();
	}

    public virtual void OnGUI ( )
	{
        // Runs on every GUI event, so menu visibility is re-synced with the state on each pass.
        RefreshMenus();
	}
	
	public virtual void PlayClick ( )
	{
        Utilities.PlaySound(menuData.menuClick);
	}

	public virtual void PlayApplause ( )
	{
        Utilities.PlaySound(menuData.applause);
	}

	public virtual void PlayWin ( )
	{
        Utilities.PlaySound(menuData.win);
	}


    public virtual void SetUpMatch()
    {
        SetUpMatch(false, false);
    }

    /// <summary>
    /// Merges the values of every menu that offers them, derives cup counts and AI difficulty, and
    /// starts a QuickPlay game through GameRules; retrieveFromNetwork is only passed on.
    /// </summary>
    public virtual void SetUpMatch(bool isRetry, bool retrieveFromNetwork)
    {
		Hashtable values = null;

        values = RetrieveValuesFromMenus();



		bool[] 	playerIsHuman 	= null;
		int[]	AIDifficulty 	= null;
		int[]	playerReracks 	= null;


		// These are the counts for cupStyle 0: ten cups, with six in overtime; other styles change
		// them further down.
		int cupsBeingUsed = 10;
        int overtimeCups = 6;
		
		int flipPlayers		= 0;


		
		string[] players = null;

        string gameType = "custom";

        int numberOfPlayers;
        int cupStyle;

        bool 	playerIsHuman1;
        bool 	playerIsHuman2;
        bool 	playerIsHuman3;
        bool 	playerIsHuman4;
        int		AIDifficulty1;
        int		AIDifficulty2;
        int		AIDifficulty3;
        int		AIDifficulty4;
        int		reracks1;
        int		reracks2;
        bool    tracerOption;
        bool    logClicks;
        bool    sendTraces;
        bool    saveLines;
        int     powerBarType;


        if (gameType == "Old School")
        {
            //This means two player, no ball tracer, this is what people want. 
            numberOfPlayers = 2;
            playerIsHuman1 = true;
            playerIsHuman2 = false;
            AIDifficulty1 = 0;
            AIDifficulty2 = GetComputerDifficultyAuto(dataController.GetDefaultName("RightPlayer1"));
            reracks1 = 0;
            reracks2 = 0;
            cupStyle = 2;
            tracerOption = false;
            logClicks = false;
            sendTraces = false;
            saveLines = false;
            powerBarType = 3;

            MyMenu.AddGameInfo ("Old School Mode: " + cupsBeingUsed + " cups, No overtime", true);
        }
        else if (gameType == "New School")
        {
            //This is 1 player mode and includes the tracer. 
            tracerOption = true; logClicks = dataController.GetUseTracer(); sendTraces = true; saveLines = true;
            MyMenu.AddGameInfo ("Created new game of " + cupsBeingUsed + " cups, overtime mode " + overtimeCups + " cups", true);
            powerBarType = 3;

            numberOfPlayers = 2;
            cupStyle = 1;

            playerIsHuman1 = true;
            playerIsHuman2 = false;
            playerIsHuman3 = false;
            playerIsHuman4 = false;

            AIDifficulty1 = 0;
            AIDifficulty2 = GetComputerDifficultyAuto(dataController.GetDefaultName("RightPlayer1"));
            AIDifficulty3 = 0;
            AIDifficulty4 = 0;

            reracks1 = 2;
            reracks2 = 2;
        }
        else //Custom
        {
            // Each key read below must be present in the merged menu values. A missing key yields
            // null, and its ToString call throws; a non-numeric or non-boolean string makes Parse
            // throw.
            tracerOption = true; logClicks = dataController.GetUseTracer(); sendTraces = true; saveLines = true;
            MyMenu.AddGameInfo ("Created new game of " + cupsBeingUsed + " cups, overtime mode " + overtimeCups + " cups", true);
            powerBarType = 3;

            numberOfPlayers = int.Parse(values["numberOfPlayers"].ToString());
            cupStyle        = int.Parse(values["cupStyle"].ToString());

            playerIsHuman1  = bool.Parse(values["playerIsHuman1"].ToString());
            playerIsHuman2  = bool.Parse(values["playerIsHuman2"].ToString());
            playerIsHuman3  = bool.Parse(values["playerIsHuman3"].ToString());
            playerIsHuman4  = bool.Parse(values["playerIsHuman4"].ToString());

            AIDifficulty1   = int.Parse(values["playerAIDifficulty1"].ToString());
            AIDifficulty2 	= int.Parse(values["playerAIDifficulty2"].ToString());
            AIDifficulty3   = int.Parse(values["playerAIDifficulty3"].ToString());
            AIDifficulty4   = int.Parse(values["playerAIDifficulty4"].ToString());

            reracks1        = int.Parse(values["playerReracks1"].ToString());
            reracks2        = int.Parse(values["playerReracks2"].ToString());
        }



        if (gameType == "New School")
        {
            numberOfPlayers = 2;

            playerIsHuman1 = true;
            playerIsHuman2 = false;

            AIDifficulty2 = GetComputerDifficultyAuto(dataController.GetDefaultName("RightPlayer1"));

            reracks1 = 2;
            reracks2 = 2;

            cupStyle = 1;
            saveLines = true;
            powerBarType = 3;

        }

		// On a retry, the second player's difficulty is recomputed from the stored record and
		// replaces the menu value.
		if ( isRetry )
		{
            AIDifficulty2 = GetComputerDifficultyAuto(dataController.GetDefaultName("RightPlayer1"));
		}

		// Example: cupStyle 0 keeps 10 cups and 6 in overtime, 1 gives 10 cups and 3, and 2 or
		// more gives 6 cups and 3.
		if ( cupStyle > 0 )
		{
			if (cupStyle > 1)
			{
				cupsBeingUsed = 6;
			}
			
			overtimeCups = 3;
		}

        
        // Only the two-player case fills the arrays; for any other count, players, playerIsHuman,
        // AIDifficulty and playerReracks reach CreateNewGame as null.
        if ( numberOfPlayers == 2 )
        {
            // Both default player names are told that a new game begins before the arrays are
            // built.
            dataController.NotifyNewGame(dataController.GetDefaultName("RightPlayer1"));
            dataController.NotifyNewGame(dataController.GetDefaultName("LeftPlayer1"));
            
            // flipPlayers is 0 here, so the right player takes index 0 along with player 1's
            // settings.
            if ( flipPlayers == 0 )
            {
                players = new string[] {"RightPlayer1", "LeftPlayer1"};
                
                playerIsHuman 	= new bool[] {playerIsHuman1, playerIsHuman2};
                AIDifficulty 	= new int[]  {AIDifficulty1, AIDifficulty2};
                playerReracks	= new int[]  {reracks1, reracks2};
            }
            else
            {
                players = new string[] {"LeftPlayer1", "RightPlayer1"};
                
                playerIsHuman 	= new bool[] {playerIsHuman2, playerIsHuman1};
                AIDifficulty 	= new int[]  {AIDifficulty2, AIDifficulty1};
                playerReracks	= new int[]  {reracks2, reracks1};
            }
        }
		
		GameRules gameRules;
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		gameRules.CreateNewGame(numberOfPlayers, players, playerIsHuman, AIDifficulty, playerReracks, cupsBeingUsed, overtimeCups, "QuickPlay", 
                                tracerOption, logClicks, sendTraces, saveLines, powerBarType, true, retrieveFromNetwork);
	}

    /// <summary>
    /// Picks the AI level from the player's last match. A stored level outside 0..10 gives 5; with
    /// the stored win flag set, the level rises by one, capped at 10; otherwise it stays the same.
    /// Example: 7 with a win gives 8, 10 with a win stays 10, and -2 gives 5.
    /// </summary>
    public virtual int GetComputerDifficultyAuto(string playerName)
    {
        int lastDifficulty = dataController.GetLastComputerVS(playerName);
        bool lastWin = dataController.GetLastComputerWin(playerName);

        if (lastDifficulty > 10 || lastDifficulty < 0)
        {
            return 5;
        }

        if (lastWin && lastDifficulty < 10)
        {
            return lastDifficulty + 1;
        }

        return lastDifficulty;
    }
	
	
	public virtual int GetResolutionIndex ( ) { return resolutionIndex; }
	
	/// <summary>
	/// Maps exact screen sizes to an art index: 640x1136 gives 4, 640x960 gives 3, and every other
	/// size, listed or not, gives 5.
	/// </summary>
	public virtual void RecalculateScreen ( )
	{
        if (Screen.width == 750 && Screen.height == 1334)
        {
            resolutionIndex = 5;
        }
        else if (Screen.width == 1242 && Screen.height == 2208)
        {
            resolutionIndex = 5;
        }
        else if (Screen.width == 1080 && Screen.height == 1920)
        {
            resolutionIndex = 5;
        }
        else if (Screen.width == 768 && Screen.height == 1024)
        {
            resolutionIndex = 5;
        }
        else if (Screen.width == 1536 && Screen.height == 2048)
        {
            resolutionIndex = 5;
        }
        else if (Screen.width == 640 && Screen.height == 1136)
        {
            resolutionIndex = 4;
        }
        else if (Screen.width == 640 && Screen.height == 960)
        {
            resolutionIndex = 3;
        }
        else    
        {
            resolutionIndex = 5; //Need to have high res artwork. 
        }

	}
	
	/// <summary>
	/// Opens a square GUI group centered on the screen and sized by resolutionIndex; integer
	/// division sets the offsets. Example: index 5 on a 1080x1920 screen starts the group at (156,
	/// 576) with side 768. Each call must be paired with EndGroup in the same GUI pass, and an
	/// index outside 0..5 opens no group.
	/// </summary>
	public virtual void BeginGroup ( )
	{
		RecalculateScreen();

        if (resolutionIndex == 5)
        {
            GUI.BeginGroup(new Rect((Screen.width - 768) / 2, (Screen.height - 768) / 2, 768, 768));
        }
		else if ( resolutionIndex == 4 )
		{
            GUI.BeginGroup ( new Rect((Screen.width - 640)/2, (Screen.height-640)/2, 640, 640) );
		}
        else if ( resolutionIndex == 3 )
        {
            GUI.BeginGroup ( new Rect((Screen.width-600)/2, (Screen.height-600)/2, 600, 600) );
        }
        else if ( resolutionIndex == 2)
        {
            GUI.BeginGroup ( new Rect((Screen.width-400)/2, (Screen.height-400)/2, 400, 400) );
        }
		else if ( resolutionIndex == 1 )
		{
			GUI.BeginGroup ( new Rect((Screen.width-320)/2, (Screen.height-320)/2, 320, 320) );
		}
		else if ( resolutionIndex == 0 )
		{
			GUI.BeginGroup (new Rect((Screen.width-240)/2,(Screen.height-240)/2,240,240 ));
		}
	}
	
	public virtual void EndGroup ( )
	{
		GUI.EndGroup ();
	}
	
	/// <summary>
	/// Splash also flushes every menu. The previous state is saved for GetLastMenuState before the
	/// game controller switches.
	/// </summary>
	public virtual void SetMenu ( string menu )
	{
        if (menu == "Splash")
        {
            FlushMenus();
        }

        lastMenuState = currentGameState;
		gameController.SetGameState(menu);
		RefreshMenus();
	}
	
	
	public virtual void DisableAllMenus ( )
	{
		for( int i=0; i < menus.Length; ++i )
		{
			menus[i].SetEnabled(false);
		}
	}
	
	
	/// <summary>
	/// Enables menus that draw on currentGameState or on "All" and disables the rest. Menus already
	/// in the right state are left untouched, and continue skips the second test right after a menu
	/// is enabled.
	/// </summary>
	public virtual void RefreshMenus ( )
	{
		string state = gameController.GetGameState();
		int menuCount = menus.Length;
		
		//turn on the menus which are supposed to be on, turn off the ones supposed to be off
		for ( int i = 0; i < menuCount; ++i )
		{
			if ( menus[i].GetMenuStateToDrawOn() == currentGameState || menus[i].GetMenuStateToDrawOn()=="All" )
			{   
				if ( !menus[ i ].enabled )
				{
					menus[ i ].SetEnabled(true);

					continue;
				}
			}
			if ( menus[i].GetMenuStateToDrawOn() != currentGameState && menus[i].GetMenuStateToDrawOn()!= "All")
			{
				if ( menus[ i ].enabled )
				{
					menus[ i ].SetEnabled(false);
				}
			}
		}

        // Records the state the game controller reported at the time of this refresh.
        lastMenuStateSpecial = state;
	}

    public virtual string GetLastMenuState ()
    {
        return this.lastMenuState;
    }


	/// <summary>
	/// Comes from the game controller, not from the lastGameState field that SetGameState stores.
	/// </summary>
	public virtual string GetLastGameState ( ) {
		return this.gameController.GetLastGameState();
	}
	
    public virtual void FlushMenus()
    {
		for ( int i = 0; i < menus.Length; ++i ) 
        {
            menus[i].Flush();
		}
    }	

    /// <summary>
    /// Menus are merged in array order, so when two menus that report UseValues share a key, the
    /// later one wins. Null tables are skipped, and the result is an empty table if no menu
    /// contributes.
    /// </summary>
    public virtual Hashtable RetrieveValuesFromMenus ()
	{
        //Get all the menus that are active at any given point and stuff those values into a Hashtable for returning.
		int menuCount = menus.Length;
		int i = 0;
		Hashtable returnValues = new Hashtable();
		
		for ( i = 0; i < menuCount; ++i )
		{
			if ( menus[i].UseValues() )
			{
				Hashtable newValues = menus[i].GetValues();
				
				if ( newValues != null )
				{
					foreach (object key in newValues.Keys)
					{
						returnValues[key] = newValues[key];
					}
				}
			}
		}
		
		return returnValues;
	}

    /// <summary>
    /// Stored as given and returned unchanged by RetrieveValuesFromNetwork; it is null until first
    /// set.
    /// </summary>
    public virtual void SetValuesFromNetwork(Hashtable val)
    {
        networkValues = val;
    }

    public virtual Hashtable RetrieveValuesFromNetwork()
    {
        return networkValues;
    }
	
	/// <summary>
	/// Restarts with the current menu values and a freshly computed difficulty for the second
	/// player.
	/// </summary>
	public virtual void Retry ( )
	{
		SetUpMatch(true, false);
	}

	/// <summary>
	/// Receives the current and previous state; RefreshMenus depends on the currentGameState
	/// written here.
	/// </summary>
	public virtual void SetGameState ( string current, string last)
	{
		this.currentGameState = current;
		this.lastGameState = last;
	}

	public virtual void Main () { }
}
