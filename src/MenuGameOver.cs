/*
 * Shows the end-of-match screen for games on one device. OnEnable takes the winner and loser from
 * GameRules, and OnGUI draws a win or lose title. On the first OnGUI pass after a human beats a
 * computer player, it plays applause, raises a native alert for that opponent and logs analytics.
 * Alert button labels come back through alertButtonClicked, which opens further alerts by matching
 * the label text. Continue and Back both call CleanUp to remove both player objects, then either
 * start a match against the next opponent through GameRules or return to the splash menu.
 */
using System;
using Prime31;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/GameOver")]
public class MenuGameOver : MenuStats
{
    private WebController webController;

    /// <summary>
    /// Set from GameRules in OnEnable; OnGUI draws nothing while either this or loser is null.
    /// </summary>
    private Player winner;

    private Player loser;

    private bool hasPlayedGameOverSound;

    private GameRules gameRules;

    private bool willDrawStats;

    private bool shownSkillzGameOver;

    /// <summary>
    /// True only after a win that unlocked a table with currentAi at 10; it makes Continue go to
    /// the splash menu instead of starting a rematch.
    /// </summary>
    private bool didBeatGame;

    /// <summary>
    /// Opponent index read from GameRules.getAiPlayer. After a win it is raised by one (except at
    /// 10) so Continue selects the next opponent; after a loss it is left alone so Continue replays
    /// the same one.
    /// </summary>
    private int currentAi;

    public Texture backTexture;

    public Texture continueTexture;

    public Texture challengeTexture;

    private Rect[] challengeButton = (Rect[])new UnityScript.Lang.Array(new object[]
    {
        new Rect(0, 0, 0, 0),
        new Rect(150, 10, 110, 50),
        new Rect(0, 0, 0, 0),
        new Rect(360, 100, 249, 70),
        new Rect(360, 100, 249, 70),
        new Rect(360, 100, 249, 70)
    }).ToBuiltin(typeof(Rect));

    public AudioSource applause;

    public AudioSource youWin;

    /// <summary>
    /// Guards the win branch's one-time alert, applause and analytics; OnGUI runs several times per
    /// frame, so without this they would repeat.
    /// </summary>
    private bool popUpHappened;

    public MenuGameOver()
    {
        
    }

    public override void Awake()
    {
        base.Awake();
        // Both lookups run in Awake, before OnEnable needs them; if a named object is missing,
        // Find returns null and the GetComponent call throws.
        webController = (WebController)GameObject.Find("WebControl").GetComponent(typeof(WebController));
        gameRules = (GameRules)GameObject.Find("GameRules").GetComponent(typeof(GameRules));
    }

    public virtual void Start()
    {
        hasPlayedGameOverSound = false;
        willDrawStats = false;
        didBeatGame = false;
        shownSkillzGameOver = false;
        // Subscribed in Start and removed in OnDestroy, so the static event holds no handler of a
        // destroyed menu.
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
    }

    public virtual void OnDestroy()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
    }

    /// <summary>
    /// Reacts to the label of whichever alert button was pressed by matching its exact text, so any
    /// label changed in a showAlert call must be changed here too. The labels form a chain: a win
    /// alert's button opens a follow-up alert, which can open another, until one offers two
    /// choices. Labels not matched here, such as Continue, do nothing.
    /// </summary>
    public virtual void alertButtonClicked(string text)
    {
        if (text == "Get Lost Corey!")
        {
            EtceteraAndroid.showAlert("Victory is Yours!", "Congratulations you have defeated Corey and all who stood in your path! They never really had a chance did they?!", "Nope");
        }
        if (text == "Nope")
        {
            EtceteraAndroid.showAlert("King Red Cup!", "You have just unlocked the hardest table to get in the game... King Red Cup!!", "What's Next?");
        }
        if (text == "What's Next?")
        {
            EtceteraAndroid.showAlert("What's Next", "Now that your obviously pretty damn good at this... Go play random people online Via Skillz Multiplayer & Win Some Cash!", "Play Multiplayer", "Continue");
        }
        if (text == "Yeah Right Buddy!")
        {
            EtceteraAndroid.showAlert("Josh", "Oh and by the way... you just unlocked my table. See if that helps you distract other players.", "Nice");
        }
        if (text == "Thanks!")
        {
            EtceteraAndroid.showAlert("Devin", "I made sure to unlock my table for you to use!", "Nice");
        }
        // This label closes several chains and is the only one that sets willDrawStats.
        if (text == "Nice")
        {
            willDrawStats = true;
        }
        // Every label except the multiplayer choice stops here; that one stores two PlayerPrefs
        // values and then switches to the waiting menu.
        if (text != "Play Multiplayer")
        {
            return;
        }
        PlayerPrefs.SetInt("StartSkillz", 1);
        PlayerPrefs.SetString("skillzLevel", "6");
        menuController.PlayClick();
        menuController.SetMenu("SkillzWaiting");
        Debug.Log("Skillz");
    }

    public override void OnGUI()
    {
        base.OnGUI();
        if (winner == null || loser == null)
        {
            return;
        }
        GameObject[] fireworks = null;

        // The screen is drawn only when the stored int is 0, which PlayerPrefs.GetInt also returns
        // for a key that was never set.
        if (PlayerPrefs.GetInt("skillz") == 0)
        {
            menuController.BeginGroup();
            // Only a human beating a computer gets a title and rewards; when both players are
            // human, no title is drawn, only the buttons below.
            if (winner.IsHuman())
            {
                if (!loser.IsHuman())
                {
                    menuData.guiSkin.label.font = menuData.labelFont[3];
                    GUI.Label(MyAnimations.SineInFromBottom(genericTitle[menuController.GetResolutionIndex()], animationFrame), "You Win!", menuData.guiSkin.label);
                    menuData.guiSkin.label.font = menuData.labelFont[3];
                    if (!popUpHappened)
                    {
                        // Read once, before the increment further down, so that increment applies
                        // to the opponent just beaten.
                        currentAi = gameRules.getAiPlayer();
                        popUpHappened = true;
                        menuController.PlayApplause();
                        // A win that unlocked a table shows a scripted alert only when currentAi
                        // is 10, 9 or 8; any other index shows none.
                        if (gameRules.DidUnlockTable())
                        {
                            if (currentAi == 10)
                            {
                                fireworks = GameObject.FindGameObjectsWithTag("Firework");
                                menuController.PlayWin();
                                int i = 0;
                                for (int count = fireworks.Length; i < count; i++)
                                {
                                    // Setting emit keeps the emitter running, while Emit(10) adds
                                    // ten particles at once; both are undone in OnDisable.
                                    fireworks[i].GetComponent<ParticleEmitter>().emit = true;
                                    fireworks[i].GetComponent<ParticleEmitter>().Emit(10);
                                }

                                didBeatGame = true;
                                // This alert's button label starts the chain handled in
                                // alertButtonClicked.
                                EtceteraAndroid.showAlert("Corey", "You think you've seen the last of me?? Not a chance! Next time you won't be so lucky!", "Get Lost Corey!");
                                webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Corey");
                                // This path asks for a review without reading or setting the
                                // askedforreview key used below.
                                EtceteraAndroid.askForReviewNow("Great Job!", "Congrats on the game win! Know how to be even more awesome? To Rate & Review us on the Store! Easy.", false);
                            }
                            else if (currentAi == 9)
                            {
                                EtceteraAndroid.showAlert("Josh", "No Way! But... That's not possible!? I never lose. You definitely cheated... ", "Yeah Right Buddy!");
                                webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Josh");
                            }
                            else if (currentAi == 8)
                            {
                                EtceteraAndroid.showAlert("Cody", "Hey your pretty good! I didn't see that coming. Good luck with Josh, he's pretty good too, yah know.", "Thanks!");
                                webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Cody");
                            }
                        }
                        else
                        {
                            // A win without a table unlock lets stats be drawn at once and clears
                            // didBeatGame, so Continue starts a rematch.
                            willDrawStats = true;
                            webController.GoogleAnalytics("GamePlay", "Single Player - Won Game");
                            didBeatGame = false;
                            if (currentAi == 0)
                            {
                                // Each opponent's alert shows once per device: its PlayerPrefs
                                // flag is set to 1 before the alert. For example, beating index 2
                                // twice shows its alert only the first time.
                                if (PlayerPrefs.GetInt("Sue") != 1)
                                {
                                    PlayerPrefs.SetInt("Sue", 1);
                                    EtceteraAndroid.showAlert("Sue", "Your too good for me... But you have a loooong way to go, good luck.", "Let's go!");
                                    webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Sue");
                                }
                            }
                            else if (currentAi == 1)
                            {
                                if (PlayerPrefs.GetInt("Ashley") != 1)
                                {
                                    PlayerPrefs.SetInt("Ashley", 1);
                                    EtceteraAndroid.showAlert("Ashley", "I had a lot riding on that game too... Well time for me to go home :(", "Moving On...");
                                    webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Ashley");
                                }
                            }
                            else if (currentAi == 2)
                            {
                                if (PlayerPrefs.GetInt("Laura") != 1)
                                {
                                    PlayerPrefs.SetInt("Laura", 1);
                                    EtceteraAndroid.showAlert("Laura", "Whoa?! I didn't see that coming! I need to start playing, like, eaiser players...", "Like, See Yah");
                                    webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Laura");
                                }
                            }
                            else if (currentAi == 3)
                            {
                                if (PlayerPrefs.GetInt("Chris") != 1)
                                {
                                    PlayerPrefs.SetInt("Chris", 1);
                                    EtceteraAndroid.showAlert("Chris", "Man. I'm more out of shape than I thought... I need to go work out... now.", "You Go Do That");
                                    webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Chris");
                                }
                            }
                            else if (currentAi == 4)
                            {
                                if (PlayerPrefs.GetInt("Tiffany") != 1)
                                {
                                    PlayerPrefs.SetInt("Tiffany", 1);
                                    EtceteraAndroid.showAlert("Tiffany", "Awww. We can still do lunch later, right? I mean, I put up a good fight... right?", "Sure");
                                    webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Tiffany");
                                }
                            }
                            else if (currentAi == 5)
                            {
                                if (PlayerPrefs.GetInt("Brittney") != 1)
                                {
                                    PlayerPrefs.SetInt("Brittney", 1);
                                    EtceteraAndroid.showAlert("Brittney", "Ha! Your such a loser, with a captital 'L'! I had dust in my eye the whole time.", "Get Outah Here!");
                                    webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Brittney");
                                }
                            }
                            else if (currentAi == 6)
                            {
                                if (PlayerPrefs.GetInt("Devin") != 1)
                                {
                                    PlayerPrefs.SetInt("Devin", 1);
                                    EtceteraAndroid.showAlert("Devin", "You're getting good man! I even practiced after hearing about you beating everyone else.", "Thanks!");
                                    webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Devin");
                                }
                            }
                            else if (currentAi == 7)
                            {
                                if (PlayerPrefs.GetInt("Scarlet") != 1)
                                {
                                    PlayerPrefs.SetInt("Scarlet", 1);
                                    EtceteraAndroid.showAlert("Scarlet", "hmmm... I've got nothing.", "o.k");
                                    webController.GoogleAnalytics("Navigation", "Single Player - Won Game - Defeated Scarlet");
                                }
                            }
                            // The stored string makes this prompt appear only on the first
                            // ordinary win.
                            if (PlayerPrefs.GetString("askedforreview") != "true")
                            {
                                PlayerPrefs.SetString("askedforreview", "true");
                                EtceteraAndroid.askForReviewNow("Great Job!", "Congrats on the game win! Know how to be even more awesome? To Rate & Review us on the Store! Easy.", false);
                            }
                        }
                    }
                    // Runs once per showing, after the block above has read currentAi. For
                    // example, beating index 3 leaves currentAi at 4, so Continue selects opponent
                    // 4; at 10 the value stays 10.
                    if (!hasPlayedGameOverSound)
                    {
                        if (currentAi != 10)
                        {
                            currentAi++;
                        }
                        hasPlayedGameOverSound = true;
                    }
                }
            }
            else if (!winner.IsHuman())
            {
                menuData.guiSkin.label.font = menuData.labelFont[3];
                GUI.Label(MyAnimations.SineInFromBottom(genericTitle[menuController.GetResolutionIndex()], animationFrame), "You Lose!", menuData.guiSkin.label);
                menuData.guiSkin.button.font = menuData.buttonFont[menuController.GetResolutionIndex()];
                menuData.guiSkin.label.font = menuData.labelFont[menuController.GetResolutionIndex()];
                // On a loss the index is read but not raised, so Continue replays the same
                // opponent.
                if (!hasPlayedGameOverSound)
                {
                    webController.GoogleAnalytics("GamePlay", "Single Player - Lost Game");
                    currentAi = gameRules.getAiPlayer();
                    hasPlayedGameOverSound = true;
                    willDrawStats = true;
                }
            }
            menuData.guiSkin.customStyles[2].font = menuData.textFont[menuController.GetResolutionIndex()];
            // Continue is tested last in the condition, so for a networked game GUI.Button is
            // never called and no Continue button is drawn.
            if (!winner.IsAcrossNetwork() && !loser.IsAcrossNetwork() && GUI.Button(MyAnimations.SineInFromRight(genericForward[menuController.GetResolutionIndex()], animationFrame), continueTexture, menuData.guiSkin.box))
            {
                // CleanUp runs first so both player objects are scheduled for destruction before
                // the rematch or the splash menu.
                CleanUp();
                if (didBeatGame)
                {
                    menuController.SetMenu("Splash");
                }
                else
                {
                    webController.GoogleAnalytics("GamePlay", "Single Player - Continued Game - " + currentAi);
                    // Uses currentAi as adjusted above; Retry then starts the match again.
                    gameRules.SelectAiPlayer(currentAi);
                    menuController.Retry();
                }
            }
            if (GUI.Button(MyAnimations.SineInFromLeft(genericBack[menuController.GetResolutionIndex()], animationFrame), backTexture, menuData.guiSkin.box))
            {
                CleanUp();
                menuController.SetMenu("Splash");
                menuController.PlayClick();
            }
            menuController.EndGroup();
        }
    }

    /// <summary>
    /// Finds both player objects by name, deletes the stored profile of any networked one, and
    /// destroys both. Destroy with zero delay takes effect after the current frame's update, not at
    /// once. If either object is missing, Find returns null and the GetComponent call throws.
    /// </summary>
    public virtual void CleanUp()
    {
        var player = (Player)GameObject.Find("LeftPlayer1").GetComponent(typeof(Player));
        if (player.IsAcrossNetwork())
        {
            dataController.DeleteProfile(player.GetName());
        }
        UnityEngine.Object.Destroy(player.gameObject, 0f);

        player = (Player)GameObject.Find("RightPlayer1").GetComponent(typeof(Player));
        if (player.IsAcrossNetwork())
        {
            dataController.DeleteProfile(player.GetName());
        }
        UnityEngine.Object.Destroy(player.gameObject, 0f);

    }

    /// <summary>
    /// Resets the one-time flags on every showing, so a later game over replays applause and
    /// alerts, and takes a fresh winner and loser from GameRules.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        popUpHappened = false;
        hasPlayedGameOverSound = false;
        shownSkillzGameOver = false;
        webController.GoogleAnalytics("GamePlay", "Single Player - Game Over Screen");
        didBeatGame = false;
        winner = gameRules.GetWinner();
        loser = gameRules.GetLoser();
    }

    /// <summary>
    /// Stops and clears the emitter of every object tagged Firework, undoing the burst started in
    /// OnGUI; this runs on every disable, including losses where nothing was emitted.
    /// </summary>
    public override void OnDisable()
    {
        GameObject[] fireworks = GameObject.FindGameObjectsWithTag("Firework");
        
        int i = 0;
        for (int count = fireworks.Length; i < count; i++)
        {
            fireworks[i].GetComponent<ParticleEmitter>().emit = false;
            fireworks[i].GetComponent<ParticleEmitter>().ClearParticles();
        }

    }

    public override void Main()
    {
        
    }

    
}
