/*
 * Draws a three-page table picker with Unity's immediate-mode GUI, previews the chosen table
 * through TableAnimator and saves it to PlayerPrefs when Continue is pressed. The selection is
 * held in currentTable: indices 0–7 are built-in tables named in tableTextureNames, and indices
 * from 10 up are store products found at currentTable - 8 in the list DownloadPurchaser returns.
 * Ownership is read from PlayerPrefs keys named after product ids, and a press on an unowned tile
 * starts a purchase through IAPManager, whose result comes back through the StoreDelegate
 * callbacks. Awake and Start look up the scene controllers OnGUI depends on, and OnEnable
 * refreshes the product list and the progress unlocks each time the menu is shown.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Menus/SubClasses/MenuTableSelector")]	
[System.Serializable]
public class MenuPreSelectTable : MyMenu, StoreDelegate {
	
	/// <summary>
	/// Names handed to TableAnimator for built-in indices 0–7; GetTable returns one of these for
	/// any index below 8 that is not locked.
	/// </summary>
	private string[] tableTextureNames = new string[8]{"Tables/Table1","Tables/Table2","Tables/Table3","Tables/Table4","Tables/Table5","Tables/unlockableTable8","Tables/unlockableTable9","Tables/unlockableTable10"};
	/// <summary>
	/// GetTable reads only this array's length, which caps paid indices: currentTable - 8 must be
	/// below 19, so indices up to 26 go to the product list and higher ones fall back to the locked
	/// name.
	/// </summary>
	private string[] purchaseTableTextureNames = new string[19]{"","","Tables/hotTable1","Tables/hotTable2","Tables/halloweenTable1","Tables/halloweenTable2","Tables/halloweenTable3","Tables/hotTable3","Tables/hotTable4","Tables/carTable1","Tables/christmasTable","Tables/christmasTable2","Tables/sharkTable","Tables/neonTable","Tables/soccerTable","Tables/basketballTable","Tables/footballTable","Tables/bounceMasterTable","Tables/fireTable"};
	private string[] tableDescriptionStrings = new string[8]{"","","","","","Defeat Level 8 Computer","Defeat Level 9 Computer","Defeat Level 10 Computer"};
	/// <summary>
	/// Per-index unlock flags for the built-in tables; nothing in this class writes indices 0–4, so
	/// those stay open, and OnEnable overwrites 5–7 from DataController each time the menu is
	/// shown.
	/// </summary>
	private bool[] tablesUnlocked = new bool[8]{true,true,true,true,true,false,false,false};
	/// <summary>
	/// Both names are compared against GetTable's result in OnGUI; a selected table that matches
	/// either gets no check mark and is not saved when Continue is pressed.
	/// </summary>
	private string lockedTableName = "Tables/Locked";
	private string downloadingTableName = "Tables/Downloading";

	/// <summary>
	/// Selected index: 0–7 for built-in tables, 10–25 for the tiles that map to store products;
	/// originalTable keeps the last saved index so Continue can put the preview back.
	/// </summary>
	private int currentTable;
	private int originalTable;
	private Color originalColor;
	private Color backgroundColor = Color.black;
	
	private string DlData = "false";
	/// <summary>
	/// Continue button size: 5% of screen height tall and 3.24 times that wide, computed once in
	/// the constructor.
	/// </summary>
	public float heightC;
	public float widthB;
	/// <summary>
	/// Screen size captured when the object is created; the tile grid and buttons are placed from
	/// these, while arrowSize and tileSize in OnGUI read Screen.width live.
	/// </summary>
	private int sHA;
	private int sH;
	private int sW;
	private Rect newForward;
	private Rect prevButton;
	private Rect nextButton;
	/// <summary>
	/// Which page OnGUI draws (0, 1 or 2); its default of 0 means page 0 is drawn on the first
	/// frame, which is where tablesUnlockedB gets set.
	/// </summary>
	private int page;
	
	private Rect titleRect;
	private Rect table1;
	private Rect table2;
	private Rect table3;
	private Rect table4;
	private Rect table5;
	private Rect table6;
	private Rect table7;
	private Rect table8;
	private Rect table9;
	
	public Texture checkTexture;
	public Texture selectTexture;
	public Texture unlockTexture;
	public Texture unlockbTexture;
	

	public Texture	table0Texture;
	public Texture fireTable_Texture;
	public Texture	table1Texture;
	public Texture	table2Texture;
	public Texture halloween1Table_Texture;
	public Texture halloween2Table_Texture;
	public Texture halloween3Table_Texture;
	public Texture hot2Table_Texture;
	public Texture hot3Table_Texture;
	public Texture carTable1Table_Texture;
	public Texture christmasTable_Texture;
	public Texture christmas2Table_Texture;
	public Texture sharkTable_Texture;
	public Texture neonTable_Texture;
	public Texture soccerTable_Texture;
	public Texture basketballTable_Texture;
	public Texture footballTable_Texture;
	public Texture bounceMasterTable_Texture;
	public Texture	table3Texture;
	public Texture	table4Texture;
	public Texture	table5Texture;
	public Texture	table5bTexture;
	public Texture	table6Texture;
	public Texture	table6bTexture;
	public Texture	table7Texture;
	public Texture	table7bTexture;

	public Texture hot1Table_Texture;
	public Texture hot4Table_Texture;
	public Texture hot1Table_b_Texture;
	public Texture hot2Table_b_Texture;
	public Texture hot3Table_b_Texture;
	public Texture hot4Table_b_Texture;
	public Texture carTable1Table_b_Texture;
	public Texture christmasTable_b_Texture;
	public Texture christmas2Table_b_Texture;
	public Texture sharkTable_b_Texture;
	public Texture neonTable_b_Texture;
	public Texture soccerTable_b_Texture;
	public Texture basketballTable_b_Texture;
	public Texture footballTable_b_Texture;
	public Texture bounceMasterTable_b_Texture;
	public Texture fireTable_b_Texture;

	public Texture halloween1Table_b_Texture;
	public Texture halloween2Table_b_Texture;
	public Texture halloween3Table_b_Texture;
	
	private int currentTableTest = 0;
	/// <summary>
	/// Recomputed at the start of each OnGUI; when false, the check mark over the selected tile is
	/// not drawn.
	/// </summary>
	private bool boughtIt;
	private TableAnimator tableAnimator;
	private GameRules gameRules;
	private int nextMenu;
	private DownloadPurchaser downloadPurchaser;
	
	private StoreController storeController;
	private Store store;
	
	/// <summary>
	/// Products from DownloadPurchaser; tile index n reads element n - 8. Awake empties it, and
	/// OnEnable, PurchaseCompleted and every GetTable call for a paid index reload it.
	/// </summary>
	private UnityScript.Lang.Array purchasableTables;
	private UnityScript.Lang.Array purchasableUnlock;
		
	private IAPManager iAPManager;
	
	private bool retrievedOnlineItems;
	/// <summary>
	/// Becomes true once page 0 is drawn while the unlock-all pref is 1 and is never cleared; while
	/// true, every lock check, purchase prompt and Continue gate in OnGUI is bypassed.
	/// </summary>
	private bool tablesUnlockedB;
	
	private bool downloading = false;
	/// <summary>
	/// Makes PurchaseCompleted's second PurchaseItem call happen only once per object; only Awake
	/// resets it.
	/// </summary>
	private bool sentPurchuse = false;
	 
	public Texture backTexture;
	public Texture continueTexture;
	public Texture leftArrowTexture;
	public Texture rightArrowTexture;
	public Texture purchaseTexture;
	
	private WebController webController;
	
	/// <summary>
	/// Sampled from Application.internetReachability on each OnGUI; when false, unowned paid tiles
	/// are drawn disabled and boughtIt is forced true.
	/// </summary>
	private bool Internet;
	
	private int currentDownloadingTable;
	
	private string website = "http://partner-app.example/download";
	
	/// <summary>
	/// Takes the Screen size once, at construction. Example at 1280x720: heightC = 36 and widthB =
	/// 116.64.
	/// </summary>
	public MenuPreSelectTable(){
		heightC = Screen.height*.05f;
		widthB = heightC*3.24f;
		sHA = Screen.height;
		sH = Screen.height;
		sW = Screen.width;
	}
	
	public override void Awake(){
		base.Awake();
		// The menu reports no values until OnEnable sets useValues to true.
		useValues = false;
		downloading = false;
		sentPurchuse = false;
		// Each controller is found by the exact name of its scene object; OnGUI and the callbacks
		// use these references without checking for null, except PurchaseCompleted, which looks up
		// downloadPurchaser again if it is missing.
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		tableAnimator = GameObject.Find("Table").GetComponent(typeof(TableAnimator)) as TableAnimator;	
		webController = GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
		purchasableTables = new UnityScript.Lang.Array();
		retrievedOnlineItems = false;
        	downloadPurchaser = GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;	
		
		// Continue button anchored to the lower right. At 1280x720 it sits at x = 1280 - 116.64 -
		// 50 = 1113.36, y = 720 - 36 - 250 = 434.
		newForward = new Rect(sW - widthB - 50, sH - heightC - 250,widthB,heightC);

		// The saved choice; PlayerPrefs.GetInt returns 0 when the key has never been written, so a
		// first run starts on table 0.
		currentTable = originalTable = PlayerPrefs.GetInt("CustomizedTable");
	}
	
	public virtual void Start(){
		useValues = false;
		iAPManager = GameObject.Find("IAPManager").GetComponent(typeof(IAPManager)) as IAPManager;
		// Subscribes to the Android alert callback so the buttons on the dialogs shown in OnGUI
		// reach alertButtonClicked; OnDestroy removes the handler so it cannot fire on a destroyed
		// menu.
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
		
	}

	public virtual void OnDestroy(){
		Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
	}
	
	/// <summary>
	/// Matches on the exact button label, so these strings must equal the labels passed to
	/// showAlert in OnGUI. Labels such as "Next Time" and "OK" match nothing and only close the
	/// dialog. Each match opens a web view and logs an analytics event.
	/// </summary>
	public virtual void alertButtonClicked(string text){
		if(text == "Get Drunk Mode Now Free"){
			Prime31.EtceteraAndroid.showWebView(website);
			webController.GoogleAnalytics("Navigation","Table Selection - Press Drunk Mode");
		}
		if(text == "Buy This Table For Real"){
			Prime31.EtceteraAndroid.showWebView("http://tableshop.example/shop.php");
			webController.GoogleAnalytics("Navigation","Table Selection - Press Buy This Table For Real");
		}
		if(text == "Enter Now / Find Out More"){
			Prime31.EtceteraAndroid.showWebView("https://tournament.example/?aff=cled");
			webController.GoogleAnalytics("Navigation","Table Selection - Press Enter Now TELRILIX");
		}
		
	}	
	
	/// <summary>
	/// Maps a tile index to the name the preview and the checks use. Indices 0–7 give a texture
	/// name or the locked name, larger indices give a product id from purchasableTables, and
	/// anything past the purchase range gives the locked name.
	/// </summary>
	public virtual string GetTable(int ct){
		string data = "";
		if(ct < tableTextureNames.Length && ct < tablesUnlocked.Length){
			// Unlock-all overrides the per-table flags, so a progress-locked table returns its
			// real name.
			if(tablesUnlockedB == true){
				data = tableTextureNames[ct];
			}else if(!tablesUnlocked[ct]){
				data = lockedTableName;
			}else{
				data = tableTextureNames[ct];
			}
			
		}else{
		
			// Paid indices start at 8 in the list. Example: currentTable 10 becomes ct 2, so
			// element 2 of purchasableTables supplies the id.
			ct -= 8;
			if(ct < purchaseTableTextureNames.Length){
				// The product is taken from the list as held before this call; the list is then
				// reloaded for later calls.
				Product currentProduct = (purchasableTables[ct] as Product);
				purchasableTables = downloadPurchaser.GetBuyableProducts();
				// For paid tables the result is the product id, not a texture path, and it is what
				// AnimateLeft receives when a paid tile is pressed.
				data = currentProduct.id;
			}else{
				data = lockedTableName;
			}
		}
		return data;
	}
	
	/// <summary>
	/// Runs every GUI event and redraws the whole menu: title, page arrows, the tiles of the
	/// current page, the select and check overlays, then Continue. Button presses change
	/// currentTable, page and PlayerPrefs immediately, and the new state shows on the next event.
	/// </summary>
	public override void OnGUI(){
		base.OnGUI();
		bool guiWasEnabled;
		// OnGUI changes GUI.enabled for offline paid tiles and for the Continue gate; the value
		// saved here is restored at the end so the change does not reach other GUI code.
		guiWasEnabled = GUI.enabled;
		int i = default(int);
		DlData = PlayerPrefs.GetString("DownloadedAllWithin");
		titleRect = new Rect(20,150,500,93);
		
			
		// Screens of at least 2047 by 1535 pixels use label font slot 3, all others slot 5; this
		// sets the font on the shared skin, so other menus using menuData.guiSkin see it too.
		if(Screen.height >= 2047 && Screen.width >= 1535){
			menuData.guiSkin.label.font = menuData.labelFont[3];
		}else{
			menuData.guiSkin.label.font = menuData.labelFont[5];
		}
		GUI.Label(MyAnimations.SineInFromRight(titleRect,animationFrame),"Select Your Table",menuData.guiSkin.label);
			
		// Arrows are square at 7% of screen width, 20 px in from each edge and centred vertically
		// on the captured height.
		float arrowSize = Screen.width*.07f;
		
		prevButton = new Rect(20,sH/2-arrowSize/2,arrowSize,arrowSize);
		nextButton = new Rect(sW-arrowSize-20,sH/2-arrowSize/2,arrowSize,arrowSize);

		// Tiles are square at 20% of screen width, centred on the quarter, half and three-quarter
		// columns. At width 1280 the tile is 256 and the left edges are 192, 512 and 832, with
		// integer division in sW/2/2 giving 320 for the first centre.
		float tileSize = Screen.width*.2f;
		
		// The row tops are 0.25H + tileSize/2, H/2 - tileSize/2 and 0.75H - 1.5 tileSize. At 720 high
		// with tileSize = 256 these come out at 308, 232 and 156.
		table1 = new Rect(sW/2/2-tileSize/2,sHA*.25f+tileSize/2,tileSize,tileSize);
		table2 = new Rect(sW/2-tileSize/2,sHA*.25f+tileSize/2,tileSize,tileSize);
		table3 = new Rect(sW/2+sW/2/2-tileSize/2,sHA*.25f+tileSize/2,tileSize,tileSize);
		
		table4 = new Rect(sW/2/2-tileSize/2,sHA/2-tileSize/2,tileSize,tileSize);
		table5 = new Rect(sW/2-tileSize/2,sHA/2-tileSize/2,tileSize,tileSize);
		table6 = new Rect(sW/2+sW/2/2-tileSize/2,sHA/2-tileSize/2,tileSize,tileSize);
		
		table7 = new Rect(sW/2/2-tileSize/2,sHA*.75f-tileSize-tileSize/2,tileSize,tileSize);
		table8 = new Rect(sW/2-tileSize/2,sHA*.75f-tileSize-tileSize/2,tileSize,tileSize);
		table9 = new Rect(sW/2+sW/2/2-tileSize/2,sHA*.75f-tileSize-tileSize/2,tileSize,tileSize);
		
		
		// Reachability only reports whether a network route exists, not whether the store answers.
		if(Application.internetReachability != UnityEngine.NetworkReachability.NotReachable){
			Internet = true;
		}else{
			Internet = false;
		}

		if(Internet){
			// Only paid selections need an ownership check; built-in tables count as bought and
			// rely on the locked-name test below.
			if(currentTable >= 8){
				// Same offset as GetTable: currentTable minus 8. The pref key is the lower-cased
				// product id.
				i = currentTable - tableTextureNames.Length;
				Product currentProduct = (purchasableTables[i] as Product);
				// A purchase is saved as the pref named by the product's id, which the locks read.
				if(PlayerPrefs.GetInt(currentProduct.id.ToLower()) != 1){
					boughtIt = false;	
				}else{
					boughtIt = true;
				}
			}else{
				boughtIt = true;
			}
		}else{
			// With no connection ownership is not checked, so the check mark depends only on the
			// locked and downloading tests.
			boughtIt = true;
		}
		// Page 0 holds unlock-all, two paid tables and six built-in tables (indices 1, 3, 0, 5, 6,
		// 7).
		if(page == 0){
			
			// next
			if(GUI.Button(MyAnimations.SineInFromRight(nextButton,animationFrame),rightArrowTexture,menuData.guiSkin.box)){
				page = 1;
			}			
			
			//prev
			if(GUI.Button(MyAnimations.SineInFromRight(prevButton,animationFrame),leftArrowTexture,menuData.guiSkin.box)){
				page = 2;
			}
			

			// First Line

			if(PlayerPrefs.GetInt("unlockalltables") != 1){
				if(GUI.Button(MyAnimations.SineInFromLeft(table1,animationFrame),unlockbTexture,menuData.guiSkin.box)){
					iAPManager.Purchase("unlockalltables");
					webController.GoogleAnalytics("Navigation","Table Selection - Press Unlock All Tables");
				}
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table1,animationFrame),unlockTexture,menuData.guiSkin.box)){
					
				}
				tablesUnlockedB = true;
			}	

			// Pattern for every paid tile: while unowned and unlock-all is off, draw the "_b"
			// image, and when pressed select it, record its product key, preview it and start the
			// purchase. Otherwise draw the normal image and only select and preview.
			if(PlayerPrefs.GetInt("hottable1") != 1 && tablesUnlockedB != true){
				// Offline, the unowned tile is drawn disabled so no purchase can start; the
				// matching line after the button sets GUI.enabled back to true.
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),hot1Table_b_Texture,menuData.guiSkin.box)){
					currentTable = 10;
					// currentSelectedIAPTable is the key the Continue gate reads; it must equal
					// the pref name checked on this tile.
					PlayerPrefs.SetString("currentSelectedIAPTable","hottable1");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					// The preview starts before the purchase, so the table is shown even if the
					// purchase is cancelled; Continue stays disabled until the pref becomes
					// nonzero.
					iAPManager.Purchase("hottable1");
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - hottable1");
				}	
				if(!Internet)GUI.enabled = true;
			}else{
				// Owned or unlocked: selecting needs no purchase and also records the key, which
				// passes the gate because its pref is set.
				if(GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),hot1Table_Texture,menuData.guiSkin.box)){
					currentTable = 10;
					PlayerPrefs.SetString("currentSelectedIAPTable","hottable1");
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}


			if(PlayerPrefs.GetInt("hottable2") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),hot2Table_b_Texture,menuData.guiSkin.box)){
					currentTable = 11;
					PlayerPrefs.SetString("currentSelectedIAPTable","hottable2");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("hottable2");
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - hottable2");					
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),hot2Table_Texture,menuData.guiSkin.box)){
					currentTable = 11;
					PlayerPrefs.SetString("currentSelectedIAPTable","hottable2");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}
			

			// Second Line
			if(GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),table3Texture,menuData.guiSkin.box)){
				currentTable = 1;
				PlayerPrefs.SetString("currentSelectedIAPTable","None");
				tableAnimator.AnimateLeft(GetTable(currentTable));
				Prime31.EtceteraAndroid.showAlert("Special Drunk Mode Table", "Check Out Our Partner - Drunk Mode - Your Best Friend When You Go Out\n\n - Find Your Drunk Friends \n - Block Drunk Dialing\n - Find A Ride Home\n - Retrace Your Night With Breadcrumbs", "Get Drunk Mode Now Free","Next Time");				
			}
			
			// Selects index 3 and shows a dialog whose two buttons both match cases in
			// alertButtonClicked.
			if(GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),table1Texture,menuData.guiSkin.box)){
				currentTable = 3;
				PlayerPrefs.SetString("currentSelectedIAPTable","None");
				tableAnimator.AnimateLeft(GetTable(currentTable));
				Prime31.EtceteraAndroid.showAlert("Official BPONG Table", "The World Series Of Beer Pong\n\n$35,000 First Place Team Prize\nVegas, June 1st - 5th\n\nDo You Have What It Takes?", "Enter Now / Find Out More","Buy This Table For Real");					
			}					
			
			if(GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),table0Texture,menuData.guiSkin.box)){
				currentTable = 0;
				PlayerPrefs.SetString("currentSelectedIAPTable","None");				
				tableAnimator.AnimateLeft(GetTable(currentTable));
					
			}	
			// Tiles for indices 5–7 ask GetTable whether the table is locked. A locked tile can
			// still be selected and previewed; it shows a dialog, gets no check mark and is not
			// saved on Continue.
			if(GetTable(5) == lockedTableName && tablesUnlockedB != true){
				if(GUI.Button(MyAnimations.SineInFromLeft(table7,animationFrame),table5bTexture,menuData.guiSkin.box)){
					currentTable = 5;
					PlayerPrefs.SetString("currentSelectedIAPTable","None");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					Prime31.EtceteraAndroid.showAlert("Locked Table!", "To Unlock this table Defeat Cody in a Game!", "OK");					
				}		
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table7,animationFrame),table5Texture,menuData.guiSkin.box)){
					currentTable = 5;
					PlayerPrefs.SetString("currentSelectedIAPTable","None");
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}
			if(GetTable(6) == lockedTableName && tablesUnlockedB != true){
				if(GUI.Button(MyAnimations.SineInFromLeft(table8,animationFrame),table6bTexture,menuData.guiSkin.box)){
					currentTable = 6;
					PlayerPrefs.SetString("currentSelectedIAPTable","None");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					Prime31.EtceteraAndroid.showAlert("Locked Table!", "To Unlock this table Defeat Josh in a Game!", "OK");						
				}		
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table8,animationFrame),table6Texture,menuData.guiSkin.box)){
					currentTable = 6;
					PlayerPrefs.SetString("currentSelectedIAPTable","None");										
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}	
			if(GetTable(7) == lockedTableName && tablesUnlockedB != true){
				if(GUI.Button(MyAnimations.SineInFromLeft(table9,animationFrame),table7bTexture,menuData.guiSkin.box)){
					currentTable = 7;
					PlayerPrefs.SetString("currentSelectedIAPTable","None");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					Prime31.EtceteraAndroid.showAlert("Locked Table!", "To Unlock this table Defeat Belronix in a Game!", "OK");					
				}		
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table9,animationFrame),table7Texture,menuData.guiSkin.box)){
					currentTable = 7;
					PlayerPrefs.SetString("currentSelectedIAPTable","None");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}	
			
			
			
			// The select frame is drawn after the tiles so it lays over the selected one; the
			// return value of these buttons is ignored, as they only draw.
			if(currentTable == 0){
				GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			
			if(currentTable == 10){
				GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			
			if(currentTable == 11){
				GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),selectTexture,menuData.guiSkin.box);
			}			

			if(currentTable == 1){
				GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 3){
				GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			
			if(currentTable == 5){
				GUI.Button(MyAnimations.SineInFromLeft(table7,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 6){
				GUI.Button(MyAnimations.SineInFromLeft(table8,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 7){
				GUI.Button(MyAnimations.SineInFromLeft(table9,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			
			// The check mark is drawn only for a selection that is owned and usable, on top of the
			// select frame.
			if(!boughtIt || GetTable(currentTable) == downloadingTableName || GetTable(currentTable) == lockedTableName){			
			
			}else{
				
				if(currentTable == 0){
					GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				
				if(currentTable == 10){
					GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				
				if(currentTable == 11){
					GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),checkTexture,menuData.guiSkin.box);
				}			

				
				if(currentTable == 1){
					GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 3){
					GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				
				if(currentTable == 5){
					GUI.Button(MyAnimations.SineInFromLeft(table7,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 6){
					GUI.Button(MyAnimations.SineInFromLeft(table8,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 7){
					GUI.Button(MyAnimations.SineInFromLeft(table9,animationFrame),checkTexture,menuData.guiSkin.box);
				}	

			}
			
		}else if(page == 1){
			
			// next
			if(GUI.Button(MyAnimations.SineInFromRight(nextButton,animationFrame),rightArrowTexture,menuData.guiSkin.box)){
				page = 2;
			}			
			
			//prev
			if(GUI.Button(MyAnimations.SineInFromRight(prevButton,animationFrame),leftArrowTexture,menuData.guiSkin.box)){
				page = 0;
			}	
			
			// Like every free table, this one clears the Continue gate's product key.
			if(GUI.Button(MyAnimations.SineInFromLeft(table1,animationFrame),table4Texture,menuData.guiSkin.box)){
				currentTable = 4;				
				PlayerPrefs.SetString("currentSelectedIAPTable","None");
				tableAnimator.AnimateLeft(GetTable(currentTable));
			}
			
			// Same paid-tile pattern as page 0, with indices 12–19 on the remaining eight slots of
			// the grid.
			if(PlayerPrefs.GetInt("halloweentable1") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),halloween1Table_b_Texture,menuData.guiSkin.box)){				
					currentTable = 12;
					PlayerPrefs.SetString("currentSelectedIAPTable","halloweentable1");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("halloweentable1");	
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - halloweentable1");					
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),halloween1Table_Texture,menuData.guiSkin.box)){
					currentTable = 12;
					PlayerPrefs.SetString("currentSelectedIAPTable","halloweentable1");
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}	
			
			if(PlayerPrefs.GetInt("halloweentable2") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),halloween2Table_b_Texture,menuData.guiSkin.box)){				
					currentTable = 13;
					PlayerPrefs.SetString("currentSelectedIAPTable","halloweentable2");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("halloweentable2");	
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - halloweentable2");
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),halloween2Table_Texture,menuData.guiSkin.box)){
					currentTable = 13;
					PlayerPrefs.SetString("currentSelectedIAPTable","halloweentable2");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}		
			
			if(PlayerPrefs.GetInt("halloweentable3") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),halloween3Table_b_Texture,menuData.guiSkin.box)){				
					currentTable = 14;
					PlayerPrefs.SetString("currentSelectedIAPTable","halloweentable3");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("halloweentable3");		
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - halloweentable3");				
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),halloween3Table_Texture,menuData.guiSkin.box)){
					currentTable = 14;
					PlayerPrefs.SetString("currentSelectedIAPTable","halloweentable3");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}			
			
			if(PlayerPrefs.GetInt("hottable3") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),hot3Table_b_Texture,menuData.guiSkin.box)){				
					currentTable = 15;
					PlayerPrefs.SetString("currentSelectedIAPTable","hottable3");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("hottable3");	
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - hottable3");					
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),hot3Table_Texture,menuData.guiSkin.box)){
					currentTable = 15;
					PlayerPrefs.SetString("currentSelectedIAPTable","hottable3");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}		
			
			if(PlayerPrefs.GetInt("hottable4") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),hot4Table_b_Texture,menuData.guiSkin.box)){				
					currentTable = 16;
					PlayerPrefs.SetString("currentSelectedIAPTable","hottable4");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("hottable4");
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - hottable4");					
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),hot4Table_Texture,menuData.guiSkin.box)){
					currentTable = 16;
					PlayerPrefs.SetString("currentSelectedIAPTable","hottable4");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}	

			if(PlayerPrefs.GetInt("cartable1") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table7,animationFrame),carTable1Table_b_Texture,menuData.guiSkin.box)){				
					currentTable = 17;
					PlayerPrefs.SetString("currentSelectedIAPTable","cartable1");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("cartable1");
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - cartable1");					
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table7,animationFrame),carTable1Table_Texture,menuData.guiSkin.box)){
					currentTable = 17;
					PlayerPrefs.SetString("currentSelectedIAPTable","cartable1");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}
			
			if(PlayerPrefs.GetInt("christmastable") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table8,animationFrame),christmasTable_b_Texture,menuData.guiSkin.box)){				
					currentTable = 18;
					PlayerPrefs.SetString("currentSelectedIAPTable","christmastable");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("christmastable");	
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - christmastable");					
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table8,animationFrame),christmasTable_Texture,menuData.guiSkin.box)){
					currentTable = 18;
					PlayerPrefs.SetString("currentSelectedIAPTable","christmastable");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}
						
			if(PlayerPrefs.GetInt("christmastable2") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table9,animationFrame),christmas2Table_b_Texture,menuData.guiSkin.box)){				
					currentTable = 19;
					PlayerPrefs.SetString("currentSelectedIAPTable","christmastable2");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("christmastable2");		
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - christmastable2");				
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table9,animationFrame),christmas2Table_Texture,menuData.guiSkin.box)){
		    				currentTable = 19;
					PlayerPrefs.SetString("currentSelectedIAPTable","christmastable2");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}			
						
			// Overlays for page 1 follow the same order as page 0: the select frame, then the
			// check mark if the table is owned and usable.
			if(currentTable == 4){
				GUI.Button(MyAnimations.SineInFromLeft(table1,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 12){
				GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 13){
				GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 14){
				GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),selectTexture,menuData.guiSkin.box);
			}	
			if(currentTable == 15){
				GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),selectTexture,menuData.guiSkin.box);
			}	
			if(currentTable == 16){
				GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 17){
				GUI.Button(MyAnimations.SineInFromLeft(table7,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 18){
				GUI.Button(MyAnimations.SineInFromLeft(table8,animationFrame),selectTexture,menuData.guiSkin.box);
			}											
			if(currentTable == 19){
				GUI.Button(MyAnimations.SineInFromLeft(table9,animationFrame),selectTexture,menuData.guiSkin.box);
			}				
			if(!boughtIt || GetTable(currentTable) == downloadingTableName || GetTable(currentTable) == lockedTableName){			
			
			}else{
				if(currentTable == 4){
					GUI.Button(MyAnimations.SineInFromLeft(table1,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 12){
					GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 13){
					GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 14){
					GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),checkTexture,menuData.guiSkin.box);
				}	
				if(currentTable == 15){
					GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),checkTexture,menuData.guiSkin.box);
				}	
				if(currentTable == 16){
					GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),checkTexture,menuData.guiSkin.box);
				}	
				if(currentTable == 17){
					GUI.Button(MyAnimations.SineInFromLeft(table7,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 18){
					GUI.Button(MyAnimations.SineInFromLeft(table8,animationFrame),checkTexture,menuData.guiSkin.box);
				}											
				if(currentTable == 19){
					GUI.Button(MyAnimations.SineInFromLeft(table9,animationFrame),checkTexture,menuData.guiSkin.box);
				}		
			}
		
		}else if(page == 2){

			// next
			if(GUI.Button(MyAnimations.SineInFromRight(nextButton,animationFrame),rightArrowTexture,menuData.guiSkin.box)){
				page = 0;
			}			
			
			//prev
			if(GUI.Button(MyAnimations.SineInFromRight(prevButton,animationFrame),leftArrowTexture,menuData.guiSkin.box)){
				page = 1;
			}
			
			// Same paid-tile pattern, keyed by the product names below.
			if(PlayerPrefs.GetInt("sharktable") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table1,animationFrame),sharkTable_b_Texture,menuData.guiSkin.box)){				
					currentTable = 20;
					PlayerPrefs.SetString("currentSelectedIAPTable","sharktable");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("sharktable");		
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - sharktable");				
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table1,animationFrame),sharkTable_Texture,menuData.guiSkin.box)){
					currentTable = 20;
					PlayerPrefs.SetString("currentSelectedIAPTable","sharktable");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}	
		
			if(PlayerPrefs.GetInt("neontable") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),neonTable_b_Texture,menuData.guiSkin.box)){				
					currentTable = 21;
					PlayerPrefs.SetString("currentSelectedIAPTable","neontable");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("neontable");		
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - neontable");				
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),neonTable_Texture,menuData.guiSkin.box)){
					currentTable = 21;
					PlayerPrefs.SetString("currentSelectedIAPTable","neontable");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}

			if(PlayerPrefs.GetInt("soccertable") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),soccerTable_b_Texture,menuData.guiSkin.box)){				
					currentTable = 22;
					PlayerPrefs.SetString("currentSelectedIAPTable","soccertable");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("soccertable");		
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - soccertable");				
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),soccerTable_Texture,menuData.guiSkin.box)){
					currentTable = 22;
					PlayerPrefs.SetString("currentSelectedIAPTable","soccertable");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}
			
			if(PlayerPrefs.GetInt("basketballtable") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),basketballTable_b_Texture,menuData.guiSkin.box)){				
					currentTable = 23;
					PlayerPrefs.SetString("currentSelectedIAPTable","basketballtable");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("basketballtable");	
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - basketballtable");					
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),basketballTable_Texture,menuData.guiSkin.box)){
					currentTable = 23;
					PlayerPrefs.SetString("currentSelectedIAPTable","basketballtable");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}
		
			if(PlayerPrefs.GetInt("footballtable") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;
				if(GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),footballTable_b_Texture,menuData.guiSkin.box)){				
					currentTable = 24;
					PlayerPrefs.SetString("currentSelectedIAPTable","footballtable");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("footballtable");	
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - footballtable");					
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),footballTable_Texture,menuData.guiSkin.box)){
					currentTable = 24;
					PlayerPrefs.SetString("currentSelectedIAPTable","footballtable");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}
			
			if(PlayerPrefs.GetInt("bouncemastertable") != 1 && tablesUnlockedB != true){
				if(!Internet)GUI.enabled = false;	
				if(GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),bounceMasterTable_b_Texture,menuData.guiSkin.box)){				
					currentTable = 25;
					PlayerPrefs.SetString("currentSelectedIAPTable","bouncemastertable");
					tableAnimator.AnimateLeft(GetTable(currentTable));
					iAPManager.Purchase("bouncemastertable");	
					webController.GoogleAnalytics("Navigation","Table Selection - Press Buy Table - bouncemastertable");					
				}
				if(!Internet)GUI.enabled = true;
			}else{
				if(GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),bounceMasterTable_Texture,menuData.guiSkin.box)){
					currentTable = 25;
					PlayerPrefs.SetString("currentSelectedIAPTable","bouncemastertable");					
					tableAnimator.AnimateLeft(GetTable(currentTable));
				}
			}
															
			// Overlays for page 2, drawn after its tiles as on the other pages.
			if(currentTable == 20){
				GUI.Button(MyAnimations.SineInFromLeft(table1,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 21){
				GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 22){
				GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 23){
				GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 24){
				GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),selectTexture,menuData.guiSkin.box);
			}
			if(currentTable == 25){
				GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),selectTexture,menuData.guiSkin.box);
			}							
			if(!boughtIt || GetTable(currentTable) == downloadingTableName || GetTable(currentTable) == lockedTableName){			
			
			}else{
				
				if(currentTable == 20){
					GUI.Button(MyAnimations.SineInFromLeft(table1,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 21){
					GUI.Button(MyAnimations.SineInFromLeft(table2,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 22){
					GUI.Button(MyAnimations.SineInFromLeft(table3,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 23){
					GUI.Button(MyAnimations.SineInFromLeft(table4,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 24){
					GUI.Button(MyAnimations.SineInFromLeft(table5,animationFrame),checkTexture,menuData.guiSkin.box);
				}
				if(currentTable == 25){
					GUI.Button(MyAnimations.SineInFromLeft(table6,animationFrame),checkTexture,menuData.guiSkin.box);
				}					
			}
			
		}		
		
		// Continue is disabled while a paid table is selected whose pref is 0 and unlock-all is
		// off. Example: pressing an unowned sharktable tile stores "sharktable", GetInt returns 0,
		// and the button greys out until that pref changes.
		if(PlayerPrefs.GetString("currentSelectedIAPTable") != "None" && PlayerPrefs.GetInt(PlayerPrefs.GetString("currentSelectedIAPTable")) == 0 && tablesUnlockedB != true)GUI.enabled = false;
		// Continue is drawn after every tile so the gate above covers only this button;
		// GUI.enabled is restored at the end of OnGUI.
		if(GUI.Button(MyAnimations.SineInFromRight(newForward,animationFrame),continueTexture,menuData.guiSkin.box)){	
			// Only a usable table is saved. Otherwise the preview goes back to the last saved
			// table, index 0 if none has been.
			if(GetTable(currentTable) != lockedTableName && GetTable(currentTable) != downloadingTableName){
				// Both the index and the name are saved, so code that reads CustomizedTableString
				// gets the texture name or the product id without calling GetTable.
				PlayerPrefs.SetInt("CustomizedTable",currentTable);
				PlayerPrefs.SetString("CustomizedTableString",GetTable(currentTable));
				originalTable = currentTable;
			}else{
				// Puts the preview back to the last saved table, using 0f as the second argument
				// to SetTable.
				tableAnimator.SetTable(GetTable(originalTable),0f);
			}
			// Plays the click sound and leaves for the Splash menu whether or not the selection
			// was saved.
			menuController.PlayClick();
			menuController.SetMenu("Splash");			
		}
		
		// Ends the frame with GUI.enabled as it was at the start of OnGUI.
		GUI.enabled = guiWasEnabled;
	}

	
	/// <summary>
	/// Runs each time the menu is shown: enables values, logs the screen view, and refreshes the
	/// data that GetTable and the tiles read.
	/// </summary>
	public override void OnEnable(){
		base.OnEnable();
		useValues = true;
		webController.GoogleAnalytics("Navigation","Select Table Screen");
		dataController = GameObject.Find("GameControl").GetComponent(typeof(DataController)) as DataController;
		// Reloads the products so paid tiles map to the current list.
		purchasableTables = downloadPurchaser.GetBuyableProducts();
		// Built-in indices 5, 6 and 7 take their state from DataController entries 0, 1 and 2.
		for(int i=5; i < tablesUnlocked.Length; i++){
			tablesUnlocked[i] = dataController.GetIsTableUnlocked(i-5);
		}
		
		Camera mainCamera = GameObject.Find("Main Camera").GetComponent(typeof(Camera)) as Camera;
		// The camera's old background colour is stored in originalColor before this menu's black
		// background is applied.
		originalColor = mainCamera.backgroundColor;
		mainCamera.backgroundColor = backgroundColor;
		
	}
	
	
	/// <summary>
	/// Flush and UseValues are the MyMenu hooks for the useValues flag, which OnEnable sets and
	/// Awake, Start and Flush clear.
	/// </summary>
	public override void Flush(){
		useValues = false;
	}
	
	public override bool UseValues(){
		return useValues;
	}
	
	/// <summary>
	/// Called with the bought product id: logs the success, makes sure downloadPurchaser is set,
	/// passes the id to PurchaseItem and reloads the product list so GetTable sees it.
	/// </summary>
	public virtual void PurchaseCompleted(string productId){
		webController.GoogleAnalytics("Navigation","Table Selection - Success Purchase - "+productId);
		if(downloadPurchaser == null)downloadPurchaser = GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;
		downloadPurchaser.PurchaseItem(productId);
		purchasableTables = downloadPurchaser.GetBuyableProducts();
		// On the first completion in this object's lifetime, the id is passed to PurchaseItem a
		// second time; later completions make only the call above.
		if(sentPurchuse == false){
			sentPurchuse = true;
			downloadPurchaser.PurchaseItem(productId);
		}
	}
	
	/// <summary>
	/// Cancel and restore callbacks change no state here; a cancelled purchase leaves the selection
	/// and its key in place, so the Continue gate stays closed.
	/// </summary>
	public virtual void PurchaseCancelled(){
	}
	public virtual void RestoredPurchases(){
	}
	
	/// <summary>
	/// Store errors are only logged.
	/// </summary>
	public virtual void Error(string error){
		Debug.Log("ERROR : : : "+error);
	}
	
	/// <summary>
	/// Override of MyMenu's Main hook, with an empty body.
	/// </summary>
	public override void Main(){ 
		
	}
	
}
