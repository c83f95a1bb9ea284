/*
 * Runs the settings screen with Unity's immediate-mode GUI, using rectangles the constructor
 * computes once from the screen size. Awake finds the web, speed and music controllers by object
 * name, and Start copies the music manager's current state into the toolbar indexes. Each OnGUI
 * frame draws the music on/off and track toolbars and writes the choices straight back to
 * musicManager. Back saves the music flag through dataController and changes menu. Reset opens a
 * native Yes/No alert whose answer returns through alertButtonClicked, which Start subscribes and
 * OnDestroy unsubscribes.
 */
using System;
using Prime31;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/Options")]
public class MenuOptions : MyMenu, ReceiveGameStates
{

	public AudioSource[] gameMusic;
	
	
	private bool didEraseData;
	
	private string lastGameState;
	
	private bool isErasingData;
	
	private int musicToPlay;
	
	private float gameSpeed;
	
	private int useTracer;
	
	private int useMusic;
	
	private int qualitySettings;
	
	private GameSpeedController gameSpeedController;
	
	private MusicManager musicManager;
	
	public float width;
	
	public float height;
	
	public float center;
	
	public float heightB;
	
	public float heightC;
	
	public float widthB;
	
	public float widthC;
	
	public float heightD;
	
	private Rect Title;
	
	private Rect optionsMusicTitle;
	
	private Rect optionsMusicToolbar;
	
	private Rect optionsTrackTitle;
	
	private Rect optionsTrackToolbar;
	
	private Rect resetButton;
	
	private Rect restoreButton;
	
	private Rect backButton;
	
	private WebController webController;
	
	private DownloadPurchaser downloadPurchaser;
	
	public Texture backTexture;
	
	public Texture resetButtonTexture;
	
	public Texture restoreButtonTexture;
	
	public Texture onTexture;
	
	public Texture offTexture;
	
	public Texture oneTexture;
	
	public Texture twoTexture;
	
	public Texture threeTexture;
	
	/// <summary>
	/// Every rectangle is scaled from the screen. For a 1080x1920 screen, width is 486, heightC is
	/// 96 and heightD is 1920/2/2 = 480 by integer division. The music title then sits at y 480,
	/// its toolbar at 576, the track title at 768 and the track toolbar at 864.
	/// </summary>
	public MenuOptions()
	{
		this.width = UnityEngine.Screen.width * 0.45f;
		this.height = this.width / 3.15f;
		this.center = UnityEngine.Screen.height / 2 - this.height / 2 + this.height / 1.5f;
		this.heightB = UnityEngine.Screen.height * 0.07f;
		this.heightC = UnityEngine.Screen.height * 0.05f;
		this.widthB = this.heightC * 3.24f;
		this.widthC = this.heightC * 3.17f;
		this.heightD = UnityEngine.Screen.height / 2 / 2;
		this.Title = new UnityEngine.Rect(30, this.heightB + 70, 375, 280);
		this.optionsMusicTitle = new UnityEngine.Rect(25, this.heightD, this.width, this.heightC);
		this.optionsMusicToolbar = new UnityEngine.Rect(25, this.heightD + this.heightC, this.width * 0.6f, this.heightC);
		this.optionsTrackTitle = new UnityEngine.Rect(25, this.heightD + this.heightC * 3, this.width, this.heightC);
		this.optionsTrackToolbar = new UnityEngine.Rect(25, this.heightD + this.heightC * 4, this.width, this.heightC);
		this.resetButton = new UnityEngine.Rect(UnityEngine.Screen.width - this.widthC - 50, UnityEngine.Screen.height - 250 - this.heightC, this.widthC, this.heightC);
		this.restoreButton = new UnityEngine.Rect(25, UnityEngine.Screen.height - UnityEngine.Screen.height * 0.35f, this.widthC, this.heightC);
		this.backButton = new UnityEngine.Rect(25, UnityEngine.Screen.height - 250 - this.heightC, this.widthB, this.heightC);
	}

	public override void Awake()
	{
		base.Awake();
		// Uses the `as` cast, so a missing component leaves the field null; a missing object makes
		// Find return null and GetComponent throw.
		this.webController = UnityEngine.GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
		this.gameSpeedController = UnityEngine.GameObject.Find("GameSpeedControl").GetComponent(typeof(GameSpeedController)) as GameSpeedController;
		this.musicManager = UnityEngine.GameObject.Find("MusicManager").GetComponent(typeof(MusicManager)) as MusicManager;
		this.gameSpeed = 2f;
	}

	public virtual void Start()
	{
		// Runs after Awake has set musicManager. Toolbar index 0 means on and 1 means off,
		// matching the order of onTexture and offTexture in OnGUI.
		this.musicToPlay = this.musicManager.gamePlayingMusicSetting;
		if (this.musicManager.ShouldPlayMusic())
		{
			this.useMusic = 0;
		}
		else
		{
			this.useMusic = 1;
		}
		// The event is static, so this subscription must be removed in OnDestroy or a destroyed
		// menu would keep receiving clicks.
		EtceteraAndroidManager.alertButtonClickedEvent += new Action<string>(this.alertButtonClicked);
	}

	public virtual void OnDestroy()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
	}

	/// <summary>
	/// Called for every alert button press while subscribed; only the "Yes" label acts.
	/// </summary>
	public virtual void alertButtonClicked(string text)
	{
		if (text == "Yes")
		{
			// Reads the music flag before DeleteAll so the player's music choice survives the
			// wipe, then reloads scene 0 to start over with empty prefs.
			int musicOn = this.dataController.GetMusicOn() ? 1 : 0;
			UnityEngine.PlayerPrefs.DeleteAll();
			UnityEngine.PlayerPrefs.SetInt("Music On", musicOn);
			UnityEngine.Application.LoadLevel(0);
		}
		if (text == "Continue")
		{
		}
	}

	public override void OnGUI()
	{
		base.OnGUI();
		// Screens at least 2047 tall and 1535 wide get the larger fonts 7 and 5; all others get 4
		// and 3.
		if (UnityEngine.Screen.height >= 2047 && UnityEngine.Screen.width >= 1535)
		{
			this.menuData.guiSkin.button.font = this.menuData.labelFont[7];
			this.menuData.guiSkin.label.font = this.menuData.labelFont[5];
		}
		else
		{
			this.menuData.guiSkin.button.font = this.menuData.labelFont[4];
			this.menuData.guiSkin.label.font = this.menuData.labelFont[3];
		}
		UnityEngine.GUI.Label(MyAnimations.SineInFromBottom(this.Title, this.animationFrame), "Settings", this.menuData.guiSkin.label);
		UnityEngine.GUI.Label(MyAnimations.SineInFromBottom(this.optionsMusicTitle, this.animationFrame), "Music", this.menuData.guiSkin.label);
		this.useMusic = UnityEngine.GUI.Toolbar(MyAnimations.SineInFromBottom(this.optionsMusicToolbar, this.animationFrame), this.useMusic, new[]{this.onTexture, this.offTexture}, this.menuData.guiSkin.button);
		if (this.useMusic == 0)
		{
			UnityEngine.GUI.Label(MyAnimations.SineInFromBottom(this.optionsTrackTitle, this.animationFrame), "Track Selection", this.menuData.guiSkin.label);
			// The track index, 0 to 2, is written to the music manager on every frame, and music
			// is re-enabled each frame while the toggle is on.
			this.musicManager.gamePlayingMusicSetting = UnityEngine.GUI.Toolbar(MyAnimations.SineInFromBottom(this.optionsTrackToolbar, this.animationFrame), this.musicManager.gamePlayingMusicSetting, new[]{this.oneTexture, this.twoTexture, this.threeTexture}, this.menuData.guiSkin.button);
			this.musicManager.SetUseMusic(true);
		}
		else
		{
			this.musicManager.SetUseMusic(false);
		}
		if (UnityEngine.GUI.Button(MyAnimations.SineInFromLeft(this.backButton, this.animationFrame), this.backTexture, this.menuData.guiSkin.box))
		{
			// The music choice is persisted only when leaving by Back.
			this.dataController.SetMusicOn(useMusic == 0);
			// If data was erased, the screen returns to "StartUp" instead of the previous menu.
			if (!this.didEraseData)
			{
				this.menuController.SetMenu(this.menuController.GetLastGameState());
			}
			else
			{
				this.menuController.SetMenu("StartUp");
			}
			this.menuController.PlayClick();
		}
		if (UnityEngine.GUI.Button(MyAnimations.SineInFromRight(this.resetButton, this.animationFrame), this.resetButtonTexture, this.menuData.guiSkin.box))
		{
			// No state changes here; the reset itself happens in alertButtonClicked when "Yes"
			// comes back.
			EtceteraAndroid.showAlert("Reset The Game", "This will erase all in game data!! All unlocked characters, tables, and settings. Your In-App purchuses are safe. Are you sure you want to do this? ", "Yes", "No");
		}
	}

	public virtual void PurchaseCompleted(string productId)
	{
		UnityEngine.Debug.Log("PURCHASED : : : " + productId);
		this.webController.GoogleAnalytics("Navigation", " Success Purchase - " + productId);
		// Looks up the purchaser by object name on every call rather than caching it in Awake.
		this.downloadPurchaser = UnityEngine.GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;
		this.downloadPurchaser.PurchaseItem(productId);
		UnityEngine.Debug.Log("DONE : : : " + productId);
	}

	public override void OnEnable()
	{
		this.webController.GoogleAnalytics("Navigation", "Settings Screen");
		// Clears the erase flags each time the screen opens, so a later Back uses the last game
		// state again.
		this.didEraseData = false;
		this.isErasingData = false;
	}

	public virtual void SetGameState(string currentState, string lastState)
	{
		this.lastGameState = lastState;
	}

	public override void Main()
	{
	}
}
