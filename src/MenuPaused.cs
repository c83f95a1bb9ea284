/*
 * Draws the pause menu as a centred column of five equal buttons laid out once in the constructor.
 * OnGUI picks one of two button sets from the "skillz" int in PlayerPrefs: the normal set offers
 * main menu, options, help, new game and resume. The other set offers options, help, resume and an
 * abort button drawn in the new-game slot. Every action switches menus through menuController and
 * plays a click. OnEnable records "Paused." through AddGameInfo and caches the last game type
 * played.
 */
using System;
using Prime31;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/Paused")]
public class MenuPaused : MyMenu
{
	private string lastGameTypeCreated;

	public float width;
	
	public float height;
	
	public float center;
	
	private UnityEngine.Rect pausedMainMenu;
	
	private UnityEngine.Rect pausedOptions;
	
	private UnityEngine.Rect pausedHelp;
	
	private UnityEngine.Rect pausedNewGame;
	
	private UnityEngine.Rect pausedResume;
	
	public UnityEngine.Texture mainMenuTexture;
	
	public UnityEngine.Texture optionsTexture;
	
	public UnityEngine.Texture helpTexture;
	
	public UnityEngine.Texture newGameTexture;
	
	public UnityEngine.Texture resumeTexture;
	
	public UnityEngine.Texture abortTexture;
	
	private WebController webController;
	
	private GameRules gameRules;
	
	private UnityEngine.GameObject skillzObject;

	/// <summary>
	/// Rows are spaced by exactly one button height, so the buttons touch. For a 1080x1920 screen,
	/// width is 486 and height is about 154.3, so x is 297. The rows fall at y 677.1, 831.4, 985.7
	/// (center), 1140 and 1294.3.
	/// </summary>
	public MenuPaused()
	{
		this.width = UnityEngine.Screen.width * 0.45f;
		this.height = this.width / 3.15f;
		this.center = UnityEngine.Screen.height / 2 - this.height / 2 + this.height / 1.5f;
		this.pausedMainMenu = new UnityEngine.Rect(UnityEngine.Screen.width / 2 - this.width / 2, this.center - this.height * 2, this.width, this.height);
		this.pausedOptions = new UnityEngine.Rect(UnityEngine.Screen.width / 2 - this.width / 2, this.center - this.height, this.width, this.height);
		this.pausedHelp = new UnityEngine.Rect(UnityEngine.Screen.width / 2 - this.width / 2, this.center, this.width, this.height);
		this.pausedNewGame = new UnityEngine.Rect(UnityEngine.Screen.width / 2 - this.width / 2, this.center + this.height, this.width, this.height);
		this.pausedResume = new UnityEngine.Rect(UnityEngine.Screen.width / 2 - this.width / 2, this.center + this.height * 2, this.width, this.height);
	}

	public override void Awake()
	{
		base.Awake();
		this.gameRules = UnityEngine.GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		this.webController = UnityEngine.GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
		this.skillzObject = UnityEngine.GameObject.Find("SkillzObject");
	}

	public virtual void Start()
	{
	}

	public override void OnGUI()
	{
		base.OnGUI();
		this.menuData.guiSkin.label.font = this.menuData.labelFont[3];
		UnityEngine.GUI.Label(MyAnimations.SineInFromTop(this.genericTitle[5], this.animationFrame), "Paused", this.menuData.guiSkin.label);
		this.menuData.guiSkin.label.font = this.menuData.labelFont[2];
		// GetInt returns 0 for a missing key, so the normal button set is the default.
		if (UnityEngine.PlayerPrefs.GetInt("skillz") == 0)
		{
			if (UnityEngine.GUI.Button(MyAnimations.SineInFromTop(this.pausedMainMenu, this.animationFrame), this.mainMenuTexture, this.menuData.guiSkin.box))
			{
				this.gameRules.SelectAiPlayer(11);
				this.menuController.SetMenu("Splash");
				this.menuController.PlayClick();
				// Runs WebController.ShowInt as a coroutine on this menu's MonoBehaviour.
				StartCoroutine(this.webController.ShowInt());
			}
			if (UnityEngine.GUI.Button(MyAnimations.SineInFromTop(this.pausedOptions, this.animationFrame), this.optionsTexture, this.menuData.guiSkin.box))
			{
				this.menuController.SetMenu("Options");
				this.menuController.PlayClick();
			}
			if (UnityEngine.GUI.Button(MyAnimations.SineInFromTop(this.pausedHelp, this.animationFrame), this.helpTexture, this.menuData.guiSkin.box))
			{
				EtceteraAndroid.showAlert("Tutorial", "A quick tutorial on how to play.", "Begin", "Cancel");
				this.menuController.PlayClick();
			}
			if (UnityEngine.GUI.Button(MyAnimations.SineInFromTop(this.pausedNewGame, this.animationFrame), this.newGameTexture, this.menuData.guiSkin.box))
			{
				// Retry runs before the switch to "Playing".
				this.menuController.Retry();
				this.menuController.SetMenu("Playing");
				this.menuController.PlayClick();
			}
			if (UnityEngine.GUI.Button(MyAnimations.SineInFromTop(this.pausedResume, this.animationFrame), this.resumeTexture, this.menuData.guiSkin.box))
			{
				// Sends an empty string to AddGameInfo after OnEnable sent "Paused."; the resume
				// in the other branch skips this call.
				MyMenu.AddGameInfo(string.Empty, true);
				this.menuController.SetMenu("Playing");
				this.menuController.PlayClick();
			}
		}
		else
		{
			if (UnityEngine.GUI.Button(MyAnimations.SineInFromTop(this.pausedOptions, this.animationFrame), this.optionsTexture, this.menuData.guiSkin.box))
			{
				this.menuController.SetMenu("Options");
				this.menuController.PlayClick();
			}
			if (UnityEngine.GUI.Button(MyAnimations.SineInFromTop(this.pausedHelp, this.animationFrame), this.helpTexture, this.menuData.guiSkin.box))
			{
				EtceteraAndroid.showAlert("Tutorial", "A quick tutorial on how to play.", "Begin", "Cancel");
				this.menuController.PlayClick();
			}
			if (UnityEngine.GUI.Button(MyAnimations.SineInFromTop(this.pausedResume, this.animationFrame), this.resumeTexture, this.menuData.guiSkin.box))
			{
				this.menuController.SetMenu("Playing");
				this.menuController.PlayClick();
			}
			// Reuses the pausedNewGame rectangle, but with abortTexture.
			if (UnityEngine.GUI.Button(MyAnimations.SineInFromTop(this.pausedNewGame, this.animationFrame), this.abortTexture, this.menuData.guiSkin.box))
			{
				// The abort flag is stored in PlayerPrefs before the switch to "SkillzWaiting".
				UnityEngine.PlayerPrefs.SetInt("AbortSkillzGame", 1);
				this.menuController.PlayClick();
				this.menuController.SetMenu("SkillzWaiting");
			}
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		MyMenu.AddGameInfo("Paused.", true);
		// Refreshed on each enable, so the cached value reflects the game that was paused.
		this.lastGameTypeCreated = this.dataController.GetLastGameTypePlayed();
	}

	public override void Main()
	{
	}
}
