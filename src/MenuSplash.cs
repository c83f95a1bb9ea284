/*
 * Draws the main menu: a logo and a column of buttons that slide in as animationFrame advances.
 * Each button plays a click, switches menus through menuController, and logs an analytics event.
 * When the noadsbeerpongfree pref is set, the shop button takes the remove-ads slot; otherwise
 * both the remove-ads and shop buttons are shown. In-app purchase completions are passed on to
 * DownloadPurchaser.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/Splash")]
public class MenuSplash : MyMenu
{
	
	public float widthLogo, width, height;
	public float center;
	
	Rect mainMenuImage, mainPlay, mainMultiPlayer, mainSelectTable, mainSettings, mainMenuRemoveAds, mainMenuShop;
	
	string website;
	WebController webController;
	
	string messageFromDevs;
	Texture image;
	
	public Texture singlePlayerTexture, multiPlayerTexture, helpTexture, selectTableTexture, removeTexture, settingsTexture, shopTexture;
	
	DownloadPurchaser downloadPurchaser;
	StoreController storeController;
	Store store;
	
	UnityScript.Lang.Array purchasableTables;
	IAPManager iAPManager;
	bool retrievedOnlineItems = false, downloading = false;
	bool sentPurchuse;
	
	public MenuSplash() : base()
	{
		// Buttons are stacked one button-height apart around center: play at -2h, select table at
		// 0, settings at +h, remove ads at +2h, shop at +3h. The square logo sits at -6h.
		widthLogo = Screen.width * 0.65f;
		width = Screen.width * 0.45f;
		height = width / 3.15f;
		center = Screen.height / 2 - height / 2 + height / 1.5f;
		
		mainMenuImage = new Rect(Screen.width / 2 - widthLogo / 2.1f, center - height * 6, widthLogo, widthLogo);
		mainPlay = new Rect(Screen.width / 2 - width / 2, center - height * 2, width, height);
		mainMultiPlayer = new Rect(Screen.width / 2 - width / 2, center - height, width, height);
		mainSelectTable = new Rect(Screen.width / 2 - width / 2, center, width, height);
		mainSettings = new Rect(Screen.width / 2 - width / 2, center + height, width, height);
		mainMenuRemoveAds = new Rect(Screen.width / 2 - width / 2, center + height * 2, width, height);
		mainMenuShop = new Rect(Screen.width / 2 - width / 2, center + height * 3, width, height);
		
		
		website = "http://game-shop.example/shop.php";
		
	}
	
	public override void Awake ()
	{
		base.Awake ();
		webController = GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
		
		// Splash texture drawn as the logo in OnGUI, loaded once from Resources.
		image = Resources.Load("Splash", typeof(Texture)) as Texture;
		
		sentPurchuse = false;
		
		downloadPurchaser = GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;
	}
	
	public virtual void PlayerImage ()
	{
		
	}
	
	public virtual void Start ()
	{		
		purchasableTables = 	downloadPurchaser.GetBuyableProducts();
		store = GameObject.Find("Store").GetComponent(typeof(Store)) as Store;
		
		string products = PlayerPrefs.GetString("Purchased Products");
		
		iAPManager = GameObject.Find("IAPManager").GetComponent(typeof(IAPManager)) as IAPManager;

	}
	
	public override void OnGUI ()
	{
		base.OnGUI ();
		
		GUI.depth = 0;
		GUI.DrawTexture(MyAnimations.SineInFromTop(mainMenuImage, animationFrame), image, ScaleMode.StretchToFill,  true, 0);
		
		// Buttons are drawn at 80% opacity. The alpha is set back to 1 at the end of OnGUI so
		// later GUI drawing is not faded.
		Color newColor = GUI.color;
		newColor.a = 0.8f;
		GUI.color = newColor;
		
		if (GUI.Button(MyAnimations.SineInFromLeft(mainPlay, animationFrame), singlePlayerTexture, menuData.guiSkin.box))
		{
			menuController.PlayClick();
			menuController.SetMenu("1Player");
			webController.GoogleAnalytics("Navigation", "Splash - Press Single Player");
		}
		if (GUI.Button(MyAnimations.SineInFromLeft(mainSelectTable, animationFrame), selectTableTexture, menuData.guiSkin.box))
		{
			menuController.PlayClick();
			menuController.SetMenu("PreSelectTable");
			webController.GoogleAnalytics("Navigation", "Splash - Press Select Table");
		}
		if (GUI.Button(MyAnimations.SineInFromLeft(mainSettings, animationFrame), settingsTexture, menuData.guiSkin.box))
		{
			menuController.PlayClick();
			menuController.SetMenu("Options");
			webController.GoogleAnalytics("Navigation", "Splash - Press Settings");
		}
		
		
		// A value of 1 means ads are already removed, so the shop button reuses the remove-ads
		// slot and the separate shop button is not drawn.
		if (PlayerPrefs.GetInt("noadsbeerpongfree") == 1)
		{
        	if (GUI.Button(MyAnimations.SineInFromBottom(mainMenuRemoveAds, animationFrame), shopTexture, menuData.guiSkin.box))
			{
				Prime31.EtceteraAndroid.showWebView(website);
				webController.GoogleAnalytics("Navigation", "Splash - Press Shop");
			}
		}			
		else
		{
        	if (GUI.Button(MyAnimations.SineInFromBottom(mainMenuRemoveAds, animationFrame), removeTexture, menuData.guiSkin.box))
			{
				Debug.Log("A: attempt Purchase - noadsbeerpongfree");
				menuController.PlayClick();
				
				// Starts the purchase only; the result arrives later through PurchaseCompleted.
				iAPManager.Purchase("noadsbeerpongfree");
				webController.GoogleAnalytics("Navigation", "Splash - Press Remove Ads");
				
			}
			
			if (GUI.Button(MyAnimations.SineInFromBottom(mainMenuShop, animationFrame), shopTexture, menuData.guiSkin.box))
			{
				Prime31.EtceteraAndroid.showWebView(website);
				webController.GoogleAnalytics("Navigation", "Splash - Press Shop");
				
			}
		}
		
		
		Color newColor2 = GUI.color;
		newColor2.a = 1.0f;
		GUI.color = newColor2;
		
	}	
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		webController.GoogleAnalytics("Navigation", "Splash Screen");

	}	
	
	public virtual void PurchaseCompleted (string productId)
	{
		Debug.Log("PURCHASED : : : " + productId);
		// Looks DownloadPurchaser up again if the reference is missing when a purchase completes.
		if(downloadPurchaser == null)
		{
			downloadPurchaser = GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;
		}
		downloadPurchaser.PurchaseItem2(productId);
		
		// sentPurchuse starts false in Awake, so the first completion calls PurchaseItem2 twice
		// for the same id, while later ones call it once.
		if(!sentPurchuse)
		{
			sentPurchuse = true;
			downloadPurchaser.PurchaseItem2(productId);
		}
	}
	
	public virtual void PurchaseCancelled ()
	{	
	}
	
	public virtual void RestoredPurchases ()
	{
	}
	
	public virtual void Error (string error)
	{	
	}
	
	public override void Main ()
	{
	}
}
