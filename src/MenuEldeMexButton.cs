/*
 * Draws the bar across the top of the screen in every menu state. It holds a button that opens a
 * store page in a native web view, a social page button on the splash screen, and a main-menu
 * button in most other states. Awake sizes every rectangle from the screen height, and OnGUI draws
 * the parts on each GUI pass, reporting presses through the web controller. In the macOS editor,
 * an open page is shown as a full-screen box with the address and a back button, which clears the
 * open flag through SendMessage.
 */
using UnityEngine;
using System;

[System.Serializable]
[AddComponentMenu ("Scripts/Menus/EldeMexButton")]
public class MenuEldeMexButton : MyMenu
{
    public float height;
    public float width;
    public float widthB;
    public float widthC;
    Rect mainMenuFacebook;
	Rect eldeMexButton;
    Rect mainMenuButton;
    Rect topTextureRec;
    /// <summary>
    /// Set when the store page opens and cleared by the back button or ReturnToGame; only the macOS
    /// editor branch reads it.
    /// </summary>
    protected bool 			webViewOpen = false;
	private GameController 	gameController;
	private WebController   webController;
	private string 			website;
	private string          websiteFacebook;
	private string          websiteProfileEdit;
    private GameObject      sendToGameObject;
    private string          backText;
    private string          callFunc;
    private string          paramPass;

    public Texture heyZapTexture;
	public Texture moreGamesTexture;
	public Texture logoutTexture;
    public Texture editProfileTexture;
    public Texture facebookTexture;
    public Texture MoreGamesTexture;
    public Texture topTexture;
    public Texture mainMenuTexture;

    public MenuEldeMexButton()
    {
        //Set some defaults
        website = "http://store.example/Store/index.html";
		this.websiteFacebook = "http://social.example/GamePage";
        backText = "Back";
        callFunc = "ReturnToGame";
        paramPass = "done";
    }

	public override void Awake ( )
	{
		base.Awake ();

        // The screen may not be read in a constructor, so the sizes are set here.
        this.height = Screen.height * 0.07f;
        this.width = height * 2.14f;
        this.widthB = height * 2.42f;
        // widthC reaches ten pixels past the screen's right edge.
        this.widthC = Screen.width + 10;

        this.mainMenuFacebook = new Rect(0, 0, width, height);
		// The more-games button sits in the top right corner; the social and main-menu buttons
		// start at the top left.
		this.eldeMexButton = new Rect(Screen.width-width, 0, width, height );
        this.mainMenuButton = new Rect(0, 0, widthB, height);
        this.topTextureRec = new Rect(0, 0, widthC, height);

        sendToGameObject = this.gameObject;
		gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
		webController = GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
	}

	public override void OnGUI ( )
	{
		base.OnGUI ();

        GUI.DrawTexture(topTextureRec, topTexture);
        
        // The animated texture is drawn under a button at the fixed, unanimated rectangle, so
        // clicks register at the final position even while the texture slides in.
        GUI.DrawTexture(MyAnimations.SineInFromTop(eldeMexButton, animationFrame),MoreGamesTexture, ScaleMode.StretchToFill, true, 0);
        if ( GUI.Button(eldeMexButton, moreGamesTexture, menuData.guiSkin.box) )
		{
			gameController.IgnoreInput(.750f);
			webController.GoogleAnalytics("Navigation", "Press More Games");
            
            Prime31.EtceteraAndroid.showWebView( website );
            webViewOpen = true;
		}

        if (gameController.GetGameState() == "Splash")
        {
            if (GUI.Button(MyAnimations.SineInFromLeft(mainMenuFacebook, animationFrame), facebookTexture, menuData.guiSkin.box))
            {
                webController.GoogleAnalytics("Navigation", "Splash - Press Facebook");
                menuController.PlayClick();
                gameController.IgnoreInput(.750f);
                Prime31.EtceteraAndroid.showWebView(websiteFacebook); 
            }
        }

        // A missing key reads as 0, so the main-menu button shows by default; it is also hidden on
        // the Splash, Playing and PreSelectTable states.
        if (PlayerPrefs.GetInt("skillz") == 0)
        {
            if (gameController.GetGameState() != "Splash" && gameController.GetGameState() != "Playing" && gameController.GetGameState() != "PreSelectTable")
            {
                if (GUI.Button(mainMenuButton, mainMenuTexture, menuData.guiSkin.box))
                {
                    menuController.SetMenu("Splash");
                    menuController.PlayClick();
                }
            }
        }

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            if (webViewOpen)
            {
                GUI.Box(new Rect(0, 0, Screen.width, Screen.height), website, menuData.guiSkin.label);

                if (GUI.Button(eldeMexButton, backText))
                {
                    // SendMessage calls ReturnToGame on this object with "done", which logs the
                    // value and clears webViewOpen.
                    sendToGameObject.SendMessage(this.callFunc, this.paramPass);
                    webViewOpen = false;
                }
            }
        }
    }

    public virtual void ReturnToGame(string param)
    {
        Debug.Log(param);
        this.webViewOpen = false;
    }

    public virtual void LogOut()
    {
        // Marks the session as logged out in PlayerPrefs, then loads the Login scene.
        PlayerPrefs.SetString("loggedOut", "true");
        PlayerPrefs.SetString("RememberMe", "false");
        Application.LoadLevel("Login");
    }

	/// <summary>
	/// Returning "All" makes RefreshMenus keep this menu enabled in every state.
	/// </summary>
	public override string GetMenuStateToDrawOn () { return "All"; }

	public override void Main () { }
}
