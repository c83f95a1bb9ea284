/*
 * Runs the single-player opponent picker: the player steps through eleven computer opponents,
 * ordered by difficulty, and sees each one's portrait, name, round and description slide in on the
 * shared menu animation. Opponents unlock one at a time as the previous one is defeated, or all at
 * once through the "unlockallcharacters" purchase or an Android alert button. Start configures the
 * rules for a local match and switches to the "Playing" menu. The chosen settings are handed out
 * as a Hashtable from GetValues. Purchase results come back through PurchaseCompleted.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using UnityEngine.Purchasing;

[AddComponentMenu("Scripts/Menus/SubClasses/1Player")]
public class Menu1Player : MyMenu {
	private string profileNameA = "";
	/// <summary>
	/// One entry per player slot; only slot 1 changes here, holding the chosen opponent index 0 to
	/// 10 used to index the name, description and texture arrays.
	/// </summary>
	private int[] playerAIDifficulty = new int[] {0,0,0,0};
	/// <summary>
	/// Slot 0 is the local player, set to human in Start and again when a match starts.
	/// </summary>
	private bool[] playerIsHuman = new bool[] {false,false,false,false};
	/// <summary>
	/// Eleven entries, matching playerAIDesc and the eleven textures t0 to t10 by index.
	/// </summary>
	private string[] playerAIName = new string[] {"Sue","Ashley","Laura","Chris","Tiffany","Brittney","Devin","Scarlet","Cody","Josh","Corey"};
	private string[] playerAIDesc = new string[] {"Easiest Difficulty","Light Difficulty","Easy Difficulty","Easy Difficulty","Easy/Med Difficulty","Average Difficulty","Medium Difficulty","Harder Difficulty","Hard Difficulty","Very Hard Difficulty","Extreme Difficulty!!\nThe Master Pong Player!!\n*Hint Block His Bounce Shots!"};
	private Rect AIName = new Rect(20, 100, 400, 200);
	private Rect AILevel = new Rect(20, 150, 400, 200);
	private Rect AIDesc = new Rect(20, 190, 500, 200);
	private Rect AIIcon = new Rect(Screen.width/2-200, Screen.height/2-306, 1068, 1836);
	private Rect previousButton = new Rect(50, Screen.height/2-40, 80,80);
	private Rect nextButton = new Rect(Screen.width-130, Screen.height/2-40, 80,80);
	private Rect backButton = new Rect(50, Screen.height-250, 200, 100);
	private Rect continueButton = new Rect(Screen.width-250, Screen.height-250, 200, 100);
	private Rect unlockButton = new Rect(Screen.width-250, 100, 200, 200);

	public Texture unlockTexture;
	
	public Texture t0;
	public Texture t1;
	public Texture t2;
	public Texture t3;
	public Texture t4;
	public Texture t5;
	public Texture t6;
	public Texture t7;
	public Texture t8;
	public Texture t9;
	public Texture t10;
	private Texture[] playerAIIconTextures;
	public Texture previousButtonArrow;
	public Texture nextButtonArrow;
	public Texture backTexture;
	public Texture continueTexture;
	public Texture startTexture;
	private bool sentPurchuse = false;
	
	
	private WebController webController;
	
	private GameRules gameRules;
	private DownloadPurchaser downloadPurchaser;
	private IAPManager iAPManager;
	
	/// <summary>
	/// Becomes true once the purchase flag is set or computer 9 is recorded as defeated, and
	/// nothing here sets it back to false.
	/// </summary>
	public bool charactersUnlocked = false;
	
	private UnityScript.Lang.Array unlockChara;
	
	/// <summary>
	/// Captured when the field is initialised, so Awake lays out for the screen size at that moment
	/// rather than reacting to later changes.
	/// </summary>
	private int sHA = Screen.height;
	private int sH = Screen.height;
	private int sW = Screen.width;
	
	
	/// <summary>
	/// Caches the scene controllers, packs t0 to t10 into an array indexed by opponent, and
	/// replaces the placeholder rectangles with sizes proportional to the screen.
	/// </summary>
	public override void Awake(){
		
		base.Awake();
		useValues=false;
		sentPurchuse = false;
		profileNameA = PlayerPrefs.GetString("profileName");
		webController = GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		unlockChara = new UnityScript.Lang.Array();
		downloadPurchaser = GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;
		playerAIIconTextures = new Texture[11];
		
		playerAIIconTextures[0]=t0;
		playerAIIconTextures[1]=t1;
		playerAIIconTextures[2]=t2;
		playerAIIconTextures[3]=t3;
		playerAIIconTextures[4]=t4;
		playerAIIconTextures[5]=t5;
		playerAIIconTextures[6]=t6;
		playerAIIconTextures[7]=t7;
		playerAIIconTextures[8]=t8;
		playerAIIconTextures[9]=t9;
		playerAIIconTextures[10]=t10;
		
		// Height-based unit for the label rows and the width-based size of the square arrow
		// buttons, e.g. 7% of a 1080-wide screen is 75.6.
		float squareSize = Screen.height*0.07f;
		float sizeSquareButtonSize = Screen.width*0.07f;
		
		float buttonHeight = sH*0.05f;
		// Buttons are 5% of screen height and 3.24 times as wide, e.g. 96 by 311.04 on a 1920-high
		// screen.
		float buttonWidth = buttonHeight*3.24f;
		
		float AIIconWidth = sW*0.6f;
		float AIIconHeight = AIIconWidth*2;
		float unlockButtonSize = sW*0.3f;
		previousButton = new Rect(20, sH/2-sizeSquareButtonSize/2, sizeSquareButtonSize,sizeSquareButtonSize);
		nextButton = new Rect(sW-sizeSquareButtonSize-20, sH/2-sizeSquareButtonSize/2, sizeSquareButtonSize,sizeSquareButtonSize);
		continueButton = new Rect(sW-buttonWidth-50, sH-250-buttonHeight, buttonWidth, buttonHeight);
		backButton = new Rect(25, sH-250-buttonHeight, buttonWidth, buttonHeight);
		
		// Portrait is 60% of the width and twice as tall, centred; from 512 wide upward it is
		// fixed at 512x1024, e.g. width 720 gives 432x864 but width 1080 gives 512x1024.
		if(AIIconWidth>=512){
			AIIcon = new Rect(sW/2-256, sH/2-512, 512,1024);
		}else{
			AIIcon = new Rect(sW/2-AIIconWidth/2, sH/2-AIIconHeight/2, AIIconWidth, AIIconHeight);
		}
		
		AIName = new Rect(50, squareSize+100, 450, 250);
		AILevel = new Rect(50, squareSize+150, 450, 250);
		AIDesc = new Rect(50, squareSize+210, 550, 250);
		// A square 30% of screen width, flush with the right edge.
		unlockButton = new Rect(sW-unlockButtonSize, squareSize+100, unlockButtonSize,unlockButtonSize);
	}
	
	public virtual void Start(){
		useValues=false;
		// Every visit through Start begins at opponent 0, the warm-up round, and tells GameRules
		// about it.
		playerAIDifficulty[1] = 0;
		playerIsHuman[0] = true;
		iAPManager = GameObject.Find("IAPManager").GetComponent(typeof(IAPManager)) as IAPManager;
		gameRules.SelectAiPlayer(playerAIDifficulty[1]);
		// The handler is added every time Start runs and removed when the menu is destroyed.
		EtceteraAndroidManager.alertButtonClickedEvent +=  alertButtonClicked;
	}

	public virtual void OnDestroy()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
	}
	/// <summary>
	/// Receives both buttons of the locked-opponent alert. "Unlock All Characters" starts the
	/// purchase only while the purchase flag is not 1.
	/// </summary>
	public virtual void alertButtonClicked( string text )
	{
		if(PlayerPrefs.GetInt("unlockallcharacters")!=1){
			if(text == "Unlock All Characters") {
				menuController.PlayClick();

				iAPManager.Purchase("unlockallcharacters");
				webController.GoogleAnalytics("Navigation" , "Single PLayer - Press Unlock All Characters");
			}
		}

		// "OK" steps back to the opponent named in the alert as the one to beat; the alert appears
		// only for index 1 or higher, so the result is at least 0.
		if(text == "OK" && enabled) {
			playerAIDifficulty[1]-=1;
			gameRules.SelectAiPlayer(playerAIDifficulty[1]);
		}
	}
	
	public override void OnGUI(){
		base.OnGUI();
		// The unlock button is drawn only while neither the purchase flag nor a win over computer
		// 9 is recorded.
		if(PlayerPrefs.GetInt("unlockallcharacters")!=1){
			if(dataController.GetIsComputerDefeated(9)==false && charactersUnlocked==false){
				if(GUI.Button(MyAnimations.SineInFromRight(unlockButton, animationFrame), unlockTexture, menuData.guiSkin.box)){
					Debug.Log("A: attempt Purchase - unlockallcharacters");
					menuController.PlayClick();

					iAPManager.Purchase("unlockallcharacters");
					webController.GoogleAnalytics("Navigation" , "Single PLayer - Press Unlock All Characters");
				}
			}else{
				charactersUnlocked = true;
			}
		}else{
			charactersUnlocked = true;
		}
		
		
		
		// The arrows wrap around, e.g. previous from 0 gives 10 and next from 10 gives 0, and each
		// change is pushed to GameRules.
		if(GUI.Button(MyAnimations.SineInFromRight(previousButton, animationFrame), previousButtonArrow, menuData.guiSkin.box)){
			playerAIDifficulty[1]-=1;
			if(playerAIDifficulty[1]<0){
				playerAIDifficulty[1]=10;
			}
			gameRules.SelectAiPlayer(playerAIDifficulty[1]);
		}
		if(GUI.Button(MyAnimations.SineInFromRight(nextButton, animationFrame), nextButtonArrow, menuData.guiSkin.box)){
			playerAIDifficulty[1]+=1;
			if(playerAIDifficulty[1]>10){
				playerAIDifficulty[1]=0;
			}
			gameRules.SelectAiPlayer(playerAIDifficulty[1]);
		}
		
		GUI.Label(MyAnimations.SineInFromRight(AIIcon, animationFrame), playerAIIconTextures[playerAIDifficulty[1]], menuData.guiSkin.box);
		
		
		
		// Screens at least 2047 high and 1535 wide use fonts 5, 6 and 7 for name, round and
		// description; others use 3, 1 and 4.
		if(Screen.height>=2047 && Screen.width>=1535){
			menuData.guiSkin.label.font = menuData.labelFont[5];
		}else{
			menuData.guiSkin.label.font = menuData.labelFont[3];
		}
		GUI.Label(MyAnimations.SineInFromRight(AIName, animationFrame), "Vs. "+playerAIName[playerAIDifficulty[1]], menuData.guiSkin.label);
		
		if(Screen.height>=2047 && Screen.width>=1535){
			menuData.guiSkin.label.font = menuData.labelFont[6];
		}else{
			menuData.guiSkin.label.font = menuData.labelFont[1];
		}
		// Opponent 0 reads "Warm Up Round"; opponent n reads "Round n".
		if(playerAIDifficulty[1] !=0){
			GUI.Label(MyAnimations.SineInFromRight(AILevel, animationFrame), "Round "+System.Convert.ToString(playerAIDifficulty[1]), menuData.guiSkin.label);
		}else{
			GUI.Label(MyAnimations.SineInFromRight(AILevel, animationFrame), "Warm Up Round", menuData.guiSkin.label);
		}
		if(Screen.height>=2047 && Screen.width>=1535){
			menuData.guiSkin.label.font = menuData.labelFont[7];
		}else{
			menuData.guiSkin.label.font = menuData.labelFont[4];
		}
		GUI.Label(MyAnimations.SineInFromRight(AIDesc, animationFrame), playerAIDesc[playerAIDifficulty[1]], menuData.guiSkin.label);
		// An opponent is playable if the one before it has been beaten, if it is the warm-up
		// opponent, or if everything is unlocked.
		if(dataController.GetIsComputerDefeated(playerAIDifficulty[1]-1) || playerAIDifficulty[1]==0 || charactersUnlocked == true){
			if(GUI.Button(MyAnimations.SineInFromLeft(continueButton, animationFrame), startTexture, menuData.guiSkin.box)){
				
				Hashtable values = menuController.RetrieveValuesFromMenus();
				GameRules gameRulesTemp = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
				
				webController.GoogleAnalytics("Navigation" , "Single Player - Selected Character - "+playerAIName[playerAIDifficulty[1]]);
				// Sets up a non-networked single-device game and clears the saved rerack, skill
				// and game-data preferences before building the match.
				gameRulesTemp.SetIsNetworkedGame(false);
				gameRulesTemp.SetProtocol("SingleDevice");
				PlayerPrefs.SetInt("rerack", 0);
				PlayerPrefs.SetInt("OPrerack", 0);
				PlayerPrefs.SetInt("skillz", 0);
				PlayerPrefs.SetString("GameData", "");
				PlayerPrefs.SetString("canRerack", "false");
				dataController.SetDefaultName("RightPlayer1","Player1");
				playerIsHuman[0]=true;
				useValues=true;
				menuController.SetUpMatch(false, false);
				menuController.SetMenu("Playing");
				menuController.PlayClick();
				
			}
		}else{
			// A locked opponent still shows the start button, but pressing it only raises the
			// alert.
			if(GUI.Button(MyAnimations.SineInFromRight(continueButton, animationFrame), startTexture, menuData.guiSkin.box)){
				if(charactersUnlocked==false){
					// This branch runs only for index 1 or higher, so index - 1 always names an
					// existing earlier opponent.
					EtceteraAndroid.showAlert( playerAIName[playerAIDifficulty[1]]+" is locked", "To unlock "+playerAIName[playerAIDifficulty[1]]+", defeat "+playerAIName[playerAIDifficulty[1]-1]+" in a game!", "OK", "Unlock All Characters");
				}
			}
		}
		if(GUI.Button(MyAnimations.SineInFromLeft(backButton, animationFrame), backTexture, menuData.guiSkin.box)){
			useValues=false;
			menuController.SetMenu("Splash");
			menuController.PlayClick();
		}
	}
	
	
	/// <summary>
	/// Refreshes the list of buyable "character" products and re-sends the current choice to
	/// GameRules each time the menu becomes active.
	/// </summary>
	public override void OnEnable(){
		base.OnEnable();
		
		useValues=true;
		webController.GoogleAnalytics("Navigation" , "Single Player Screen");
		
		unlockChara = downloadPurchaser.GetBuyableProductsOfType("character");
		
		gameRules.SelectAiPlayer(playerAIDifficulty[1]);
	}
	
	/// <summary>
	/// Records the bought product with DownloadPurchaser, looking that component up again if the
	/// cached reference is null, and then refreshes the buyable character list.
	/// </summary>
	public virtual void PurchaseCompleted(string productId){
		Debug.Log ("PURCHASED : : : "+productId);
		webController.GoogleAnalytics("Navigation" , "Single Player - Purchased - "+productId);
		if(downloadPurchaser ==null) {
			downloadPurchaser = GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;
		}
		
		
		
		
		Debug.Log ("runniogn Purchase Sets product.purchase to true item on "+productId);
		downloadPurchaser.PurchaseItem(productId);

		Debug.Log ("Finished with "+productId);
		unlockChara = downloadPurchaser.GetBuyableProductsOfType("character");
		if(sentPurchuse==false){
			sentPurchuse = true;
			downloadPurchaser.PurchaseItem(productId);
		}
	}
	
	public virtual void PurchaseCancelled(){}
	
	
	/// <summary>
	/// Keys are numbered from 1, so the opponent choice in slot 1 is stored as
	/// "playerAIDifficulty2". Every slot gets 2 reracks. The remaining entries are fixed settings
	/// for a two-player custom game without a server.
	/// </summary>
	public override Hashtable GetValues(){
		base.GetValues();
		Hashtable values = new Hashtable();
		int i = 0;
		for(i=0; i<playerAIDifficulty.Length; i++){
			values.Add("playerAIDifficulty"+(i+1).ToString(), playerAIDifficulty[i]);
		}
		i = 0;
		for(i=0; i<playerIsHuman.Length; i++){
			values.Add("playerIsHuman"+(i+1).ToString(), playerIsHuman[i]);
		}
		i = 0;
		for(i=0; i<playerIsHuman.Length; i++){
			values.Add("playerReracks"+(i+1).ToString(), 2);
		}
		values.Add("gameTypeCreated","custom");
		values.Add("numberOfPlayers",2);
		values.Add("typeOfTwoPlayer",-1);
		values.Add("findOrCreateServer",-1);
		values.Add("connectToIPAddress","");
		values.Add("connectToPassword","");
		values.Add("cupStyle",1);
		return values;
	}
	
	public override void Flush(){
		useValues=false;
	}
	
	public override bool UseValues(){return useValues;}
	
	public virtual void Main(){}
}
