/*
 * Lets the player choose one of three cup styles for a match on one device and then start it. The
 * arrow buttons in OnGUI cycle an index from 0 to 2 and show the matching name, icon and
 * description from three parallel arrays. OnGUI copies that index into cupStyle, which GetValues
 * returns under the key cupStyle. Layout rectangles are computed in the constructor and computed
 * again from screen size in Awake. The start button sets up GameRules for a single-device game and
 * moves to the Playing menu; UseValues and Flush report and clear the useValues flag.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/GameStyle")]
public class MenuGameStyle : MyMenu
{
    private int cupStyle;

    private int numberOfPlayers;

    private Rect[] gameStyleStyles = (Rect[])new UnityScript.Lang.Array(new object[]
    {
        new Rect(37.5f, 45, 150, 157.5f),
        new Rect(50, 60, 200, 210),
        new Rect(62.5f, 75, 250, 262.5f),
        new Rect(93, 112, 375, 393),
        new Rect(93, 112, 375, 393),
        new Rect(93, 112, 375, 393)
    }).ToBuiltin(typeof(Rect));

    public GameRules gameRules;

    /// <summary>
    /// Only element 1 is read or written. It holds the selected style and stays between 0 and 2, so
    /// it can index gameStyle, gameStyleDesc and iconTextures.
    /// </summary>
    private int[] gameStylePos = (int[])new UnityScript.Lang.Array(new object[]
    {
        0,
        0,
        0,
        0
    }).ToBuiltin(typeof(int));

    private string[] gameStyle = (string[])new UnityScript.Lang.Array(new object[]
    {
        "Epic Game",
        "Standard Bout",
        "Quick Match"
    }).ToBuiltin(typeof(string));

    /// <summary>
    /// The order must match gameStyle and the first three iconTextures entries, because all three
    /// are indexed by the same value.
    /// </summary>
    private string[] gameStyleDesc = (string[])new UnityScript.Lang.Array(new object[]
    {
        "Both players start with 10 cups.\nIf a player sucessfully rebuttals,\neach player will restart with 6 cups",
        "Both players start with 10 cups.\nIf a player sucessfully rebuttals,\neach player will restart with 3 cups",
        "Both players start with 6 cups.\nIf a player sucessfully rebuttals,\neach player will restart with 3 cups"
    }).ToBuiltin(typeof(string));

    private Rect previousButton;

    private Rect nextButton;

    private Rect backButton;

    private Rect continueButton;

    private Rect GameStyleName;

    private Rect GameStyleIcons;

    private Rect GameStyleDesc;

    public Texture startTexture;

    public Texture backTexture;

    private Texture[] iconTextures;

    public Texture quickTexture;

    public Texture standardTexture;

    public Texture epicTexture;

    public Texture leftArrowTexture;

    public Texture rightArrowTexture;

    private WebController webController;

    private int sHA;

    private int sH;

    private int sW;

    public MenuGameStyle()
    {
        // Awake overwrites all of these; Screen.height / 2 is integer division, so an odd height
        // rounds down.
        this.previousButton = new Rect(50, Screen.height / 2, 80, 94);
        this.nextButton = new Rect(Screen.width - 130, Screen.height / 2, 80, 94);
        this.backButton = new Rect(50, Screen.height - 250, 200, 100);
        this.continueButton = new Rect(Screen.width - 250, Screen.height - 250, 200, 100);
        this.GameStyleName = new Rect(Screen.width / 2 - 150, Screen.height / 2 - 100, 500, 100);
        this.GameStyleIcons = new Rect(Screen.width / 2 - 150, Screen.height / 2 - 40, 700, 300);
        this.GameStyleDesc = new Rect(Screen.width / 2 - 150, Screen.height / 2 + 60, 500, 100);
        this.sHA = Screen.height;
        this.sH = Screen.height;
        this.sW = Screen.width;
    }

    public override void Awake()
    {
        gameRules = (GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules));
        webController = (WebController)GameObject.Find("WebControl").GetComponent(typeof(WebController));
        base.Awake();
        useValues = false;
        // There are eleven slots, but only the first three are filled, matching the three styles
        // the arrows can select.
        iconTextures = new Texture[11];
        iconTextures[0] = epicTexture;
        iconTextures[1] = standardTexture;
        iconTextures[2] = quickTexture;

        // Sizes scale with the screen. On a 640 by 960 screen the arrows are 44.8 square and the
        // buttons 48 high by about 155.5 wide.
        float arrowSize = Screen.width * 0.07f;
        float buttonHeight = sH * 0.05f;
        float buttonWidth = buttonHeight * 3.24f;


        this.previousButton = new Rect(20, this.sH / 2 - arrowSize / 2, arrowSize, arrowSize);
        this.nextButton = new Rect(this.sW - arrowSize - 20, this.sH / 2 - arrowSize / 2, arrowSize, arrowSize);
        this.continueButton = new Rect(this.sW - buttonWidth - 50, this.sH - 250 - buttonHeight, buttonWidth, buttonHeight);
        this.backButton = new Rect(25, this.sH - 250 - buttonHeight, buttonWidth, buttonHeight);
        float width = this.sW * 0.5f;

        float iconHeight = width * 0.4f;
        // Screens at least 800 wide get fixed rectangles; narrower ones scale from half the width.
        // At 640 wide, width is 320 and iconHeight is 128, so the icon box is 320 by 128 and
        // starts at x 160.
        if (width >= 400)
        {
            this.GameStyleName = new Rect(this.sW / 2 - 200, this.sH / 2 - 160, 700, 140);
            this.GameStyleIcons = new Rect(this.sW / 2 - 200, this.sH / 2 - 80, 400, 160);
            this.GameStyleDesc = new Rect(this.sW / 2 - 200, this.sH / 2 + 160, 700, 500);
        }
        else
        {
            this.GameStyleName = new Rect(this.sW / 2 - width / 2, this.sH / 2 - iconHeight, 700, 140);
            this.GameStyleIcons = new Rect(this.sW / 2 - width / 2, this.sH / 2 - iconHeight / 2, width, iconHeight);
            this.GameStyleDesc = new Rect(this.sW / 2 - width / 2, this.sH / 2 + iconHeight / 2 - 50, 700, 500);
        }
    }

    public override void OnGUI()
    {
        base.OnGUI();
        // The left arrow steps back and wraps from 0 to 2.
        if (GUI.Button(MyAnimations.SineInFromRight(this.previousButton, this.animationFrame), this.leftArrowTexture, this.menuData.guiSkin.box))
        {
            this.gameStylePos[1] = this.gameStylePos[1] - 1;
            if (this.gameStylePos[1] < 0)
            {
                this.gameStylePos[1] = 2;
            }
        }
        // The right arrow steps forward and wraps from 2 to 0.
        if (GUI.Button(MyAnimations.SineInFromRight(this.nextButton, this.animationFrame), this.rightArrowTexture, this.menuData.guiSkin.box))
        {
            this.gameStylePos[1] = this.gameStylePos[1] + 1;
            if (this.gameStylePos[1] > 2)
            {
                this.gameStylePos[1] = 0;
            }
        }
        this.cupStyle = this.gameStylePos[1];
        // Screens at least 2047 tall and 1535 wide use label fonts 5 and 7; all other screens use
        // 3 and 4.
        if (Screen.height >= 2047 && Screen.width >= 1535)
        {
            this.menuData.guiSkin.label.font = this.menuData.labelFont[5];
        }
        else
        {
            this.menuData.guiSkin.label.font = this.menuData.labelFont[3];
        }
        GUI.Label(MyAnimations.SineInFromRight(this.GameStyleName, this.animationFrame), this.gameStyle[this.gameStylePos[1]], this.menuData.guiSkin.label);
        GUI.Label(MyAnimations.SineInFromRight(this.GameStyleIcons, this.animationFrame), this.iconTextures[this.gameStylePos[1]], this.menuData.guiSkin.box);
        if (Screen.height >= 2047 && Screen.width >= 1535)
        {
            this.menuData.guiSkin.label.font = this.menuData.labelFont[7];
        }
        else
        {
            this.menuData.guiSkin.label.font = this.menuData.labelFont[4];
        }
        GUI.Label(MyAnimations.SineInFromRight(this.GameStyleDesc, this.animationFrame), this.gameStyleDesc[this.gameStylePos[1]], this.menuData.guiSkin.label);
        if (GUI.Button(MyAnimations.SineInFromLeft(this.continueButton, this.animationFrame), this.startTexture, this.menuData.guiSkin.box))
        {
            Hashtable values = this.menuController.RetrieveValuesFromMenus();
            GameRules gameRules = (GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules));
            // Forces a non-networked single-device game and sets both rerack values in PlayerPrefs
            // to 0 before the match is set up.
            gameRules.SetIsNetworkedGame(false);
            gameRules.SetProtocol("SingleDevice");
            PlayerPrefs.SetInt("rerack", 0);
            PlayerPrefs.SetInt("OPrerack", 0);
            // Set before SetUpMatch, so UseValues already reports true while the match is being
            // set up.
            this.useValues = true;
            this.menuController.SetUpMatch(false, false);
            this.menuController.SetMenu("Playing");
            this.menuController.PlayClick();
        }
        if (GUI.Button(MyAnimations.SineInFromLeft(this.backButton, this.animationFrame), this.backTexture, this.menuData.guiSkin.box))
        {
            // Going back clears useValues so the style choice is not reported, then returns to the
            // previous menu.
            this.useValues = false;
            this.menuController.SetMenu(this.menuController.GetLastMenuState());
            this.menuController.PlayClick();
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        webController.GoogleAnalytics("Navigation", "SelectGameStyle");
        this.useValues = true;
        webController.ReqInt();
    }

    public override Hashtable GetValues()
    {
        // The base result is discarded; the returned table holds only cupStyle, the index last
        // copied in OnGUI.
        base.GetValues();
        Hashtable values = new Hashtable();
        values.Add("cupStyle", this.cupStyle);
        return values;
    }

    public override void Flush()
    {
        // Clears only the flag; cupStyle and the selected index are kept for the next showing.
        this.useValues = false;
    }

    public override bool UseValues()
    {
        return this.useValues;
    }

    public override void Main()
    {
    }
}
