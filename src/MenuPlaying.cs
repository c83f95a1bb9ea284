/*
 * Draws the in-match HUD with Unity's immediate-mode GUI: pause and re-rack buttons, turn prompts,
 * a power bar that follows the pointer, shot-praise labels and a predicted-flight tracer built
 * from two LineRenderers. Awake finds the scene objects by name, and Reset, which runs from both
 * Awake and Start, takes the player list from GameRules. Each OnGUI call refreshes the rules flags
 * and draws the buttons through DrawPlaying. It then walks the players and, for the local player
 * whose turn it is, picks between tracing, fading the ball and drawing the charge bar. Update
 * counts down the timers that OnGUI sets and reads. A tutorial is a chain of native alerts, where
 * the text of each pressed button reaches alertButtonClicked, which opens the next alert.
 * canTurnTracerOn is set in OnEnable and cleared in OnDisable, so the tracer and the ball's
 * transparency take effect only while the menu is enabled.
 */
using System;
using Boo.Lang.Runtime;
using Prime31;
using UnityEngine;

[Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/Playing")]
public class MenuPlaying : MyMenu, ReceiveQualityStates
{
    /// <summary>
    /// SetQuality turns economy on when the quality passed in is at or below this value, and
    /// economy hides the power bar.
    /// </summary>
    public int qualityToStopDrawingAt;

    /// <summary>
    /// True from OnEnable until OnDisable. StartTraceBall and the transparent branch of FadeBall
    /// both require it.
    /// </summary>
    private bool canTurnTracerOn;

    private bool hasForfeited;

    private bool isNetworked;

    private bool isQuitting;

    private bool economy;

    /// <summary>
    /// Alpha for the held ball when its x is 1.5 or more from zero. It is also passed while tracing
    /// in OnGUI.
    /// </summary>
    private float transparencyWhenThrowingNotOverCup = 0.75f;

    /// <summary>
    /// Alpha used when the ball is within 1.5 units of zero on x, which the code counts as over the
    /// cups.
    /// </summary>
    private float transparencyWhenThrowingOverCup = 0.5f;

    private GUISkin guiSkin;

    private bool useTracer;

    private bool usePowerBar;

    private string hudOwner;

    private string oppName = string.Empty;

    private string computerName = string.Empty;

    private GameRules gameRules;

    private GameController gameController;

    private CameraController cameraController;

    private GameObject ballObj;

    private BallController ball;

    private LineRenderer lineExtrapolateUp;

    private LineRenderer lineExtrapolateDown;

    private bool shouldInstructSwatBall;

    private bool wasBallSwatted;

    private string playerTurn;

    private int numOfPlayers;

    private bool needToUpdateHud;

    private bool isInRebuttle;

    private bool isInOverTime;

    private bool isWinner;

    private string playerWinner;

    private string playerLoser;

    private bool isBallThrown;

    private bool isGreatShot;

    private bool isExcellentShot;

    private float greatShotTimer;

    private float excellentShotTimer;

    public float adjScoretTimer;

    private bool notifiedRebuttle;

    private bool notifiedOverTime;

    /// <summary>
    /// Holds the boxed result of gameRules.IsOldSchool() and is read through
    /// RuntimeServices.ToBool. When true, OnGUI draws neither the tracer nor the power bar.
    /// </summary>
    private object isOldSchool;

    private bool intShown;

    /// <summary>
    /// Taken from Screen.height when the field initializers run. For example, 1080 gives 75.6, and
    /// the constructor makes width 2.14 times that.
    /// </summary>
    public float height = Screen.height * 0.07f;

    public float width;

    public float Swidth = Screen.width;

    public float Sheight = Screen.height;

    private Rect playingRerack;

    private Rect playingPauseForfeit;

    private Rect scoreDisplayUnder;

    private Rect scoreDisplay;

    public float widthB = Screen.width * 0.45f;

    public float heightB;

    public float center;

    private Rect playingInstructions;

    /// <summary>
    /// One entry per resolution index from menuController. x and y offset the bar from the pointer,
    /// and width and height size it.
    /// </summary>
    private Rect[] playingPowerBarOffset;

    private bool isSendingMessage;

    /// <summary>
    /// Update moves sendMessageTimer toward zero while isSendingMessage is set and back up to this
    /// value otherwise.
    /// </summary>
    private float sendMessageTime = 0.75f;

    private float sendMessageTimer;

    private int maxLengthMessage = 60;

    private string sendText = string.Empty;

    private Player[] players;

    private HumanPlayer humanPlayer;

    private AIPlayer aiPlayer;

    public int numberOfMessages = 300;

    public string messages = string.Empty;

    public int messageLength;

    public int tempLastScore;

    private Color red = new Color(1f, 0.6f, 0.6f);

    private Color blue = new Color(0.6f, 0.6f, 1f);

    private Color currentColor;

    public Rect i;

    public Texture pauseTexture;

    public Texture rerackTexture;

    public Texture talkTexture;

    public Texture talkTexture2;

    public Texture exitTexture;

    public Texture sendTexture;

    public Texture liveChatTexture;

    public Texture wussOutTexture;

    public Texture resumeTexture;

    private bool isScrolling;

    private Vector2 lastMousePos = Vector2.zero;

    private WebController webController;

    /// <summary>
    /// DrawCanRemoveOpponentCup clears this flag, and DrawPlayerIsHoldingBallText sets it again.
    /// </summary>
    private bool showGotBounce = true;

    /// <summary>
    /// DrawWasSwatted clears this flag, and DrawPlayerIsHoldingBallText sets it again.
    /// </summary>
    private bool showGotBlocked = true;

    public MenuPlaying()
    {
        width = height * 2.14f;
        // The rects use the screen size captured by the field initializers, which run before this
        // body.
        playingRerack = new Rect(Swidth - 150, 200f, 160f, 150f);
        playingPauseForfeit = new Rect(0f, 0f, width, height);
        scoreDisplayUnder = new Rect(Swidth - 185000, height + 40, 272f, 66f);
        scoreDisplay = new Rect(Swidth - 350, height + 10, 350f, 66f);
        // Worked example at 1080 pixels high: height 75.6, width 161.78, heightB 51.36. In center,
        // Screen.height / 2 is integer division (540), so center = 540 − 25.68 + 34.24 = 548.56.
        heightB = width / 3.15f;
        center = Screen.height / 2 - heightB / 2 + heightB / 1.5f;
        // A 500 by 500 box whose left edge is 150 left of mid-screen and whose top is 50 above it.
        // Prompts and the shot labels all draw here.
        playingInstructions = new Rect(Swidth / 2 - 150, Sheight / 2 - 50, 500f, 500f);
        // There are six entries, so GetResolutionIndex must return 0 to 5 or DrawPowerBar indexes
        // out of range.
        playingPowerBarOffset = new Rect[]
        {
            new Rect(-24f, -96f, 96f, 96f),
            new Rect(-32f, -128f, 128f, 128f),
            new Rect(-40f, -160f, 160f, 160f),
            new Rect(-60f, -240f, 240f, 240f),
            new Rect(-60f, -240f, 240f, 240f),
            new Rect(-60f, -240f, 240f, 240f)
        };
        // The timer starts full, which is its resting value while no message is being sent.
        sendMessageTimer = sendMessageTime;
        currentColor = blue;
    }

    public override void Awake()
    {
        // Each lookup needs an object with that exact name in the scene. GameObject.Find returns
        // null when none exists, and the next GetComponent call then throws.
        base.Awake();
        GameObject tracerObject = null;
        gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
        ballObj = GameObject.Find("Ball");
        ball = ballObj.GetComponent(typeof(BallController)) as BallController;
        gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
        tracerObject = GameObject.Find("BallTracer-UpArc");
        lineExtrapolateUp = tracerObject.GetComponent(typeof(LineRenderer)) as LineRenderer;
        tracerObject = GameObject.Find("BallTracer-DownArc");
        lineExtrapolateDown = tracerObject.GetComponent(typeof(LineRenderer)) as LineRenderer;
        cameraController = GameObject.Find("Main Camera").GetComponent(typeof(CameraController)) as CameraController;
        webController = GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
        showGotBounce = true;
        showGotBlocked = true;
        intShown = false;
        // Reset reads gameRules, so it has to run after the lookups above.
        Reset();
    }

    public virtual void getLocation()
    {
    }

    public virtual void Start()
    {
        useTracer = true;
        isOldSchool = gameRules.IsOldSchool();
        hudOwner = "null";
        // Reset runs a second time, after every Awake in the scene, so the player list is taken
        // again.
        Reset();
        // The event is static, so OnDestroy removes this handler to stop the alert library from
        // calling into a destroyed component.
        EtceteraAndroidManager.alertButtonClickedEvent += new Action<string>(alertButtonClicked);
    }

    public virtual void OnDestroy()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
    }

    /// <summary>
    /// Receives the text of the alert button that was pressed. "Begin" leads to Step 2, each step
    /// opens the next, and buttons such as "Done" or "Skip Tutorial" match nothing, which ends the
    /// chain. The two "Show Again" answers store the flags that DrawWasSwatted and
    /// DrawCanRemoveOpponentCup read.
    /// </summary>
    public virtual void alertButtonClicked(string text)
    {
        // The tests are independent, but every string is different, so at most one branch runs per
        // press.
        if (text == "Don't Show Again")
        {
            PlayerPrefs.SetString("dontShowSwatted", "true");
        }
        if (text == "Never Show Again")
        {
            PlayerPrefs.SetString("dontShowBounce", "true");
        }
        if (text == "Begin")
        {
            EtceteraAndroid.showAlert("How to Pick up the Ball", "PRESS & HOLD your finger on the ball.", "Step 2");
        }
        if (text == "Step 2")
        {
            EtceteraAndroid.showAlert("How to Aim the Ball", "While holding your finger down, move it around the screen to aim.", "Step 3");
        }
        if (text == "Step 3")
        {
            EtceteraAndroid.showAlert("Using the Tracer", "When you aim the ball you will see the tracer move also. The tracer shows you the path your ball will take when you release your finger.", "Step 4");
        }
        if (text == "Step 4")
        {
            EtceteraAndroid.showAlert("How to Adjust Throw Strength", "Strength increases as you hold down the ball. Strength Bar is located next to the ball. Once at MAX it will start to decrease.", "Step 5");
        }
        if (text == "Step 5")
        {
            EtceteraAndroid.showAlert("Different Throwing Styles", "There are 3 different throwing styles: Normal, Lob, and Bounce.. which we will go over now.", "Step 6");
        }
        if (text == "Step 6")
        {
            EtceteraAndroid.showAlert("Bounce Shot", "The bounce shot is more difficult for some players / some prefer it, make sure to aim the tracer towards the table.", "Step 7");
        }
        if (text == "Step 7")
        {
            EtceteraAndroid.showAlert("Sinking a Cup", "Using the tracer colors: RED (No Good) YELLOW (table) GREEN (Cup) BLUE (Going in!). Release your finger when your ready to throw the ball.", "Step 8");
        }
        if (text == "Step 8")
        {
            EtceteraAndroid.showAlert("Finally", "Your drunkiness (swaying, falling over, tipping) increases the more your opponent sinks cups! Good Luck!", "Done");
        }
    }

    public virtual void Reset()
    {
        // Clears the stored score adjustment at the start of each game.
        PlayerPrefs.SetInt("LastScoreAdj", 0);
        messages = string.Empty;
        useTracer = gameRules.GetUseTracer();
        isBallThrown = false;
        wasBallSwatted = false;
        shouldInstructSwatBall = false;
        greatShotTimer = 0f;
        excellentShotTimer = 0f;
        notifiedOverTime = false;
        notifiedRebuttle = false;
        intShown = false;
        playerWinner = null;
        playerLoser = null;
        isInOverTime = false;
        isWinner = false;
        needToUpdateHud = true;
        // OnGUI reloads this list every frame, so this copy only matters until the first GUI pass.
        players = gameRules.GetPlayers();
    }

    /// <summary>
    /// Picks the local player. In a networked game it is the one player who is not across the
    /// network. Offline it is the single human, or the human whose turn it is when both are human.
    /// It returns null for any other mix, and DrawPlaying then shows no re-rack button.
    /// </summary>
    public virtual Player GetMe()
    {
        // If both networked players are local or both are remote, neither test matches and the
        // method falls through to null.
        if (gameRules.IsNetworkedGame())
        {
            if (!players[0].IsAcrossNetwork() && players[1].IsAcrossNetwork())
            {
                return players[0];
            }
            if (!players[1].IsAcrossNetwork() && players[0].IsAcrossNetwork())
            {
                return players[1];
            }
        }
        else
        {
            if (players[0].IsHuman() && !players[1].IsHuman())
            {
                return players[0];
            }
            if (!players[0].IsHuman() && players[1].IsHuman())
            {
                return players[1];
            }
            // With two humans, players[0] is checked first, so it wins if both report IsTurn.
            if (players[0].IsHuman() && players[1].IsHuman())
            {
                if (players[0].IsTurn())
                {
                    return players[0];
                }
                if (players[1].IsTurn())
                {
                    return players[1];
                }
            }
        }
        return null;
    }

    public virtual void Update()
    {
        // Each timer is lowered by the frame time and can end slightly below zero. OnGUI treats
        // any value at or below zero as expired, so a timer set to 1 shows its label for about one
        // second.
        if (!isSendingMessage)
        {
            if (sendMessageTimer < sendMessageTime)
            {
                sendMessageTimer += Time.deltaTime;
            }
        }
        else if (sendMessageTimer > 0f)
        {
            sendMessageTimer -= Time.deltaTime;
        }
        if (greatShotTimer > 0f)
        {
            greatShotTimer -= Time.deltaTime;
        }
        if (excellentShotTimer > 0f)
        {
            excellentShotTimer -= Time.deltaTime;
        }
        if (adjScoretTimer > 0f)
        {
            adjScoretTimer -= Time.deltaTime;
        }
    }

    public override void OnGUI()
    {
        base.OnGUI();
        GUI.depth = 0;
        // Match mode, chosen by a stored flag, shows the opponent's stored name, or "Awaiting..."
        // while that name is empty.
        if (PlayerPrefs.GetInt("skillz") == 1)
        {
            menuData.guiSkin.label.font = menuData.labelFont[0];
            if (PlayerPrefs.GetString("skillzOpponentName") == string.Empty)
            {
                GUI.Label(MyAnimations.SineInFromTop(scoreDisplay, animationFrame), "Vs: Awaiting...", menuData.guiSkin.label);
            }
            else
            {
                GUI.Label(MyAnimations.SineInFromTop(scoreDisplay, animationFrame), "Vs: " + PlayerPrefs.GetString("skillzOpponentName"), menuData.guiSkin.label);
            }
            // The label colour is reset to white after drawing, so later labels in this pass start
            // from white.
            menuData.guiSkin.label.normal.textColor = Color.white;
        }
        isOldSchool = gameRules.IsOldSchool();
        useTracer = true;
        usePowerBar = true;
        players = gameRules.GetPlayers();
        // This overwrites the true set two lines above, so the tracer follows the rules setting
        // each frame. usePowerBar stays true.
        useTracer = gameRules.GetUseTracer();
        DrawPlaying();
        int index = 0;
        Player[] playerList = players;
        int count = playerList.Length;
        // For each non-null player, oppName and computerName keep the name of the last player that
        // matched.
        while (index < count)
        {
            if (playerList[index] != null)
            {
                if (playerList[index].IsAcrossNetwork())
                {
                    oppName = playerList[index].GetName();
                }
                if (!playerList[index].IsHuman())
                {
                    computerName = playerList[index].GetName();
                }
                // Only the player whose turn it is, and who is not across the network, drives the
                // prompts, power bar and tracer.
                if (playerList[index].IsTurn() && !playerList[index].IsAcrossNetwork())
                {
                    // Prompts appear only while the ball is in hand and the player is neither
                    // removing an opponent's cup nor waiting on that timer.
                    if (!ball.IsThrown() && playerList[index].IsHuman() && !playerList[index].CanRemoveOpponentCup() && !(playerList[index].GetRemoveOpponentCupTimer() > 0f))
                    {
                        humanPlayer = (playerList[index].GetComponent(typeof(HumanPlayer)) as HumanPlayer);
                        if (!humanPlayer.IsHoldingBall())
                        {
                            DrawPlayerNotIsHoldingBallText(playerList[index].GetName());
                        }
                        if (humanPlayer.IsHoldingBall())
                        {
                            DrawPlayerIsHoldingBallText(playerList[index].GetName());
                        }
                        // The bar shows only while the primary button or touch is held and some
                        // charge has built up.
                        if (usePowerBar && !RuntimeServices.ToBool(isOldSchool) && Input.GetMouseButton(0) && humanPlayer.GetCharge() != 0 && !isSendingMessage)
                        {
                            DrawPowerBar(humanPlayer.GetChargeAsPercentage());
                        }
                    }
                    if (useTracer && !RuntimeServices.ToBool(isOldSchool) && playerList[index].IsTurn() && !playerList[index].IsAcrossNetwork())
                    {
                        // While the ball is in hand, the arc is traced with the current throw
                        // power. Otherwise the ball is made opaque and both arcs are hidden.
                        if (!ball.IsThrown() && !playerList[index].CanRemoveOpponentCup() && !(playerList[index].GetRemoveOpponentCupTimer() > 0f))
                        {
                            FadeBall(transparencyWhenThrowingNotOverCup);
                            StartTraceBall();
                            TraceBall(playerList[index].GetThrowPower());
                        }
                        else
                        {
                            FadeBall(1f);
                            EndTraceBall();
                        }
                    }
                    else
                    {
                        // With the tracer off, a human's ball in hand is faded according to where
                        // it is, and an AI's ball stays opaque.
                        if (playerList[index].IsHuman())
                        {
                            EndTraceBall();
                            if (!ball.IsThrown())
                            {
                                bool isOverCup = false;
                                // Over the cups means |x| < 1.5. For example, x = −1.2 counts as
                                // over, and x = 1.5 does not.
                                if (!(Mathf.Abs(ballObj.transform.position.x) >= 1.5f))
                                {
                                    isOverCup = true;
                                }
                                if (isOverCup)
                                {
                                    FadeBall(transparencyWhenThrowingOverCup);
                                }
                                else
                                {
                                    FadeBall(transparencyWhenThrowingNotOverCup);
                                }
                            }
                            else
                            {
                                FadeBall(1f);
                            }
                        }
                        else
                        {
                            EndTraceBall();
                            FadeBall(1f);
                        }
                    }
                }
                // A sink that never touched a cup rim earns "Great Shot" without a bounce and
                // "Excellent Shot" with one. Each timer is only restarted after it has run out.
                if (ball.IsThrown() && ball.IsSank() && !ball.TouchedCup() && !ball.DidBounce() && greatShotTimer <= 0f)
                {
                    greatShotTimer = 1f;
                }
                if (ball.IsThrown() && ball.IsSank() && !ball.TouchedCup() && ball.DidBounce() && excellentShotTimer <= 0f)
                {
                    excellentShotTimer = 1f;
                }
                if (greatShotTimer > 0f)
                {
                    DrawGreatShot();
                }
                if (excellentShotTimer > 0f)
                {
                    DrawExcellentShot();
                }
                // Prompts a local human whose turn allows removing an opponent's cup.
                if (playerList[index].IsTurn() && playerList[index].IsHuman() && playerList[index].CanRemoveOpponentCup() && !playerList[index].IsAcrossNetwork())
                {
                    DrawCanRemoveOpponentCup();
                }
                // A human who is not on turn is told to swat when the ball has bounced.
                if (playerList[index].IsHuman() && !playerList[index].IsTurn() && ball.DidBounce() && !playerList[index].IsAcrossNetwork())
                {
                    DrawInstructSwat();
                }
            }
            index++;
        }
        // When the control under the pointer carries the tooltip "mouseOver", game input is
        // ignored for half a second.
        if (GUI.tooltip == "mouseOver")
        {
            gameController.IgnoreInput(0.5f);
        }
    }

    public virtual void FadeBall(float transparency)
    {
        // Alpha below 0.95 switches the ball to the transparent shader with that alpha, but only
        // while the menu is enabled. Any other value puts back the opaque "Diffuse" shader, so
        // FadeBall(1f) restores the normal look.
        if (ballObj != null)
        {
            if (transparency < 0.95f && canTurnTracerOn)
            {
                ball.GetRenderer().material.shader = Shader.Find("Transparent/Diffuse");
                Color color = ball.GetRenderer().material.color;
                color.a = transparency;
                ball.GetRenderer().material.color = color;
            }
            else
            {
                ball.GetRenderer().material.shader = Shader.Find("Diffuse");
            }
        }
    }

    public virtual void StartTraceBall()
    {
        // The arcs are switched on only when one of them is off and the menu is enabled, so the
        // enabled flags are not set again every frame.
        if (!lineExtrapolateUp.enabled || !lineExtrapolateDown.enabled)
        {
            if (canTurnTracerOn)
            {
                lineExtrapolateUp.enabled = true;
                lineExtrapolateDown.enabled = true;
            }
        }
    }

    public virtual void EndTraceBall()
    {
        // Each renderer is checked for null separately before it is hidden.
        if (lineExtrapolateUp != null)
        {
            lineExtrapolateUp.enabled = false;
        }
        if (lineExtrapolateDown != null)
        {
            lineExtrapolateDown.enabled = false;
        }
    }

    public virtual void TraceBall(Vector3 force)
    {
        // The flight is sampled at 40 points, 0.1 s apart, covering 3.9 s. The velocity is
        // constant, equal to force × 0.0198 × mass, and gravity enters as −4.9·t², which is
        // ½·9.8·t².
        Vector3 position = ballObj.transform.position;
        Vector3 previousPoint = default(Vector3);
        Vector3 point = default(Vector3);
        int vertexCount = 40;
        float timeStep = 0.1f;
        float forceScale = 0.0198f;
        bool isOverCup = false;
        point.x = position.x;
        point.y = position.y;
        point.z = position.z;
        if (!(Mathf.Abs(point.x) >= 1.5f))
        {
            isOverCup = true;
        }
        lineExtrapolateUp.SetVertexCount(vertexCount);
        lineExtrapolateUp.SetPosition(0, point);
        lineExtrapolateUp.SetWidth(0.5f, 0.5f);
        lineExtrapolateDown.SetWidth(0.5f, 0.5f);
        // For example, with mass 1 a force.x of 100 gives 1.98 units per second sideways.
        force.x *= forceScale * ballObj.GetComponent<Rigidbody>().mass;
        force.y *= forceScale * ballObj.GetComponent<Rigidbody>().mass;
        force.z *= forceScale * ballObj.GetComponent<Rigidbody>().mass;
        bool hitsBeer = false;
        bool hitsCup = false;
        bool hitsTable = false;
        bool isDescending = false;
        int descendStart = 0;
        for (int i = 1; i < vertexCount; i++)
        {
            float time = i * timeStep;
            previousPoint = point;
            point.x = position.x + force.x * time;
            point.y = position.y + force.y * time + -4.9f * Mathf.Pow(time, 2f);
            point.z = position.z + force.z * time;
            // Points at equal or rising height go on the up arc. Height follows one downward
            // parabola, so once a point falls every later point falls too, and the setup below
            // runs only once.
            if (previousPoint.y <= point.y)
            {
                lineExtrapolateUp.SetPosition(i, point);
            }
            else
            {
                // If the first drop is at i = 12, the up arc keeps vertices 0 to 11. The down arc
                // gets 29 vertices, starting at point 11 so the two arcs meet, and point i goes to
                // slot i − 11, so the last slot is 39 − 11 = 28.
                if (!isDescending)
                {
                    lineExtrapolateUp.SetVertexCount(i);
                    lineExtrapolateDown.SetVertexCount(vertexCount - i + 1);
                    isDescending = true;
                    lineExtrapolateDown.SetPosition(0, previousPoint);
                    descendStart = i - 1;
                }
                lineExtrapolateDown.SetPosition(i - descendStart, point);
            }
            RaycastHit hit = default(RaycastHit);
            // Each segment between samples is tested for the first collider it crosses. When
            // nothing is crossed, hit stays default with a null collider.
            Physics.Linecast(previousPoint, point, out hit);
            if (hit.collider != null && hit.collider.gameObject != null)
            {
                // Beer counts only before any cup or table hit, and Cup only before any table hit.
                // A table hit earlier on the path therefore keeps later hits from counting.
                if (hit.collider.gameObject.name == "Beer" && !hitsCup && !hitsTable)
                {
                    hitsBeer = true;
                }
                else if (hit.collider.gameObject.name == "Cup" && !hitsTable)
                {
                    hitsCup = true;
                }
                else if (hit.collider.gameObject.name == "Table")
                {
                    hitsTable = true;
                }
            }
        }
        float upAlpha = 0.3f;
        float downAlpha = 0.3f;
        float r = 0f;
        float g = 0f;
        float b = 0f;
        if (isOverCup)
        {
            FadeBall(transparencyWhenThrowingOverCup);
        }
        else
        {
            FadeBall(transparencyWhenThrowingNotOverCup);
        }
        // Colour priority is beer blue, then cup green, then table yellow (red plus green), else
        // red. Both arcs use the same alpha, 0.3.
        if (hitsBeer)
        {
            b = 1f;
            lineExtrapolateUp.material.color = new Color(r, g, b, upAlpha);
            lineExtrapolateDown.material.color = new Color(r, g, b, downAlpha);
        }
        else if (hitsCup)
        {
            g = 1f;
            lineExtrapolateUp.material.color = new Color(r, g, b, upAlpha);
            lineExtrapolateDown.material.color = new Color(r, g, b, downAlpha);
        }
        else if (hitsTable)
        {
            r = 1f;
            g = 1f;
            lineExtrapolateUp.material.color = new Color(r, g, b, upAlpha);
            lineExtrapolateDown.material.color = new Color(r, g, b, downAlpha);
        }
        else
        {
            r = 1f;
            lineExtrapolateUp.material.color = new Color(r, g, b, upAlpha);
            lineExtrapolateDown.material.color = new Color(r, g, b, downAlpha);
        }
        // The texture offset moves by −0.5 per second of game time, so the arc's pattern scrolls
        // along the line.
        lineExtrapolateUp.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 0.5f, 0f));
        lineExtrapolateDown.material.SetTextureOffset("_MainTex", new Vector2(-Time.time * 0.5f, 0f));
    }

    public virtual void DrawPlaying()
    {
        Player thrower = gameRules.GetThrower();
        if (thrower != null)
        {
            Player me = GetMe();
            bool rerackShown = false;
            // Re-racking is offered to the local human on turn when that player can re-rack or the
            // stored "canRerack" flag is "true".
            if (me != null && me.IsHuman() && me.IsTurn() && !me.IsAcrossNetwork() && (me.CanRerack() || PlayerPrefs.GetString("canRerack") == "true"))
            {
                // The explanation alert appears once, because the stored flag stops it from
                // showing again.
                if (PlayerPrefs.GetString("firstRerack") != "true")
                {
                    PlayerPrefs.SetString("firstRerack", "true");
                    EtceteraAndroid.showAlert("Re-Racking", "When you are able to re-rack (which is now), a button will appear in the upper right corner. Press it to re-rack the cups. Only 2 allowed per game!", "Got It!");
                }
                DrawRerackButton(me.GetComponent(typeof(HumanPlayer)) as HumanPlayer);
                rerackShown = true;
            }
            // isNetworked is reset to false in OnEnable. Pressing pause ignores input for 0.75 s,
            // switches to the "Paused" menu and plays the click.
            if (!isNetworked)
            {
                if (GUI.Button(playingPauseForfeit, pauseTexture, menuData.guiSkin.box))
                {
                    gameController.IgnoreInput(0.75f);
                    if (thrower != null && thrower.IsHuman() && thrower.IsTurn() && !ball.IsThrown() && !thrower.CanRemoveOpponentCup())
                    {
                        humanPlayer = (thrower.GetComponent(typeof(HumanPlayer)) as HumanPlayer);
                    }
                    menuController.SetMenu("Paused");
                    menuController.PlayClick();
                }
            }
            // The pointer is measured from the bottom, the buttons' rects from the top.
            Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            // While the pointer is over the pause button or the shown re-rack button, the human's
            // input is marked as over the UI and the ball is returned to its last position. This
            // keeps a press on the button from turning into a throw.
            if ((playingPauseForfeit.Contains(mousePos) || (rerackShown && playingRerack.Contains(mousePos))) && thrower != null && thrower.IsHuman() && thrower.IsTurn() && !ball.IsThrown() && !thrower.CanRemoveOpponentCup())
            {
                humanPlayer = (thrower.GetComponent(typeof(HumanPlayer)) as HumanPlayer);
                humanPlayer.SetIsCursorOverInput(true);
                humanPlayer.PutBallAtLastPos();
            }
            else if (thrower != null && thrower.IsHuman() && thrower.IsTurn() && !ball.IsThrown())
            {
                humanPlayer = (thrower.GetComponent(typeof(HumanPlayer)) as HumanPlayer);
                humanPlayer.SetIsCursorOverInput(false);
            }
        }
    }

    public virtual void DrawRerackButton(HumanPlayer player)
    {
        // Because DrawPlaying calls this before its own pointer test, the flag set here can be
        // overwritten later in that same call.
        if (GUI.Button(playingRerack, rerackTexture, menuData.guiSkin.box))
        {
            gameController.IgnoreInput(0.75f);
            // In match mode the re-rack uses a layout index from stored preferences. Otherwise the
            // player chooses its own.
            if (PlayerPrefs.GetInt("skillz") == 1)
            {
                player.Rerack(PlayerPrefs.GetInt("rerackPos"));
            }
            else
            {
                player.Rerack();
            }
            player.SetIsCursorOverInput(true);
        }
        else
        {
            player.SetIsCursorOverInput(false);
        }
    }

    public virtual void DrawPowerBar(float percentage)
    {
        Player thrower = gameRules.GetThrower();
        int barX = 0;
        int barY = 0;
        // Nothing is drawn while a cup is being removed, while its timer runs, for a non-human
        // thrower, or once the ball is thrown.
        if ((thrower != null && (thrower.CanRemoveOpponentCup() || thrower.GetRemoveOpponentCupTimer() > 0f || !thrower.IsHuman())) || ball.IsThrown())
        {
            return;
        }
        if (percentage > 1f)
        {
            percentage = 1f;
        }
        if (percentage < 0f)
        {
            percentage = 0f;
        }
        // After clamping, the value becomes the empty share. For example, a charge of 0.7 leaves
        // 0.3, so at index 0 the top 28.8 of 96 pixels show the empty texture over the filled one.
        percentage = 1f - percentage;
        // This branch is reached only when the thrower is null or not on turn, and it parks the
        // bar off-screen at minus its own size.
        if (thrower == null || !thrower.IsHuman() || !thrower.IsTurn() || ball.IsThrown())
        {
            barX = (int)(-playingPowerBarOffset[menuController.GetResolutionIndex()].width);
            barY = (int)(-playingPowerBarOffset[menuController.GetResolutionIndex()].height);
        }
        else
        {
            barX = (int)(Input.mousePosition.x + playingPowerBarOffset[menuController.GetResolutionIndex()].x);
            // Input y is measured from the bottom, so it is flipped to a top origin. At index 0, a
            // pointer at (500, 400 from the top) puts the bar at (476, 304), above and to the
            // left.
            barY = (int)(Mathf.Abs(Input.mousePosition.y - Screen.height) + playingPowerBarOffset[menuController.GetResolutionIndex()].y);
        }
        if (!economy)
        {
            GUI.Box(new Rect(barX, barY, playingPowerBarOffset[menuController.GetResolutionIndex()].width, playingPowerBarOffset[menuController.GetResolutionIndex()].height), menuData.powerBarFilled, menuData.guiSkin.box);
            // The group clips the empty texture to the top part of the bar, so the filled texture
            // shows below it.
            GUI.BeginGroup(new Rect(barX, barY, playingPowerBarOffset[menuController.GetResolutionIndex()].width, playingPowerBarOffset[menuController.GetResolutionIndex()].height * percentage));
            GUI.Box(new Rect(0f, 0f, playingPowerBarOffset[menuController.GetResolutionIndex()].width, playingPowerBarOffset[menuController.GetResolutionIndex()].height), menuData.powerBarEmpty, menuData.guiSkin.box);
            GUI.EndGroup();
        }
    }

    public virtual void DrawPlayerIsHoldingBallText(string name)
    {
        // Both one-shot flags are set again on every frame the human holds the ball.
        showGotBlocked = true;
        showGotBounce = true;
    }

    public virtual void DrawPlayerNotIsHoldingBallText(string name)
    {
        // The font is set even when the method returns early.
        menuData.guiSkin.label.font = menuData.labelFont[5];
        if (gameRules.IsProcessing() || isSendingMessage)
        {
            return;
        }
        // On the very first frame the prompt would show, the tutorial alert appears instead. Its
        // "Begin" button starts the chain in alertButtonClicked.
        if (PlayerPrefs.GetString("firstThrow") != "true")
        {
            PlayerPrefs.SetString("firstThrow", "true");
            EtceteraAndroid.showAlert("Tutorial", "A quick tutorial on how to play.", "Begin", "Skip Tutorial");
        }
        else
        {
            GUI.Label(playingInstructions, " Press + Hold\nTo Begin Shot", menuData.guiSkin.label);
        }
    }

    public virtual void DrawCanRemoveOpponentCup()
    {
        // Unless "dontShowBounce" is "true", this only clears showGotBounce and draws nothing.
        if (!(PlayerPrefs.GetString("dontShowBounce") == "true"))
        {
            if (showGotBounce)
            {
                showGotBounce = false;
            }
        }
    }

    public virtual void DrawGreatShot()
    {
        menuData.guiSkin.label.font = menuData.labelFont[5];
        GUI.Label(MyAnimations.SineInFromTop(playingInstructions, animationFrame), "Great Shot!", menuData.guiSkin.label);
    }

    public virtual void DrawExcellentShot()
    {
        menuData.guiSkin.label.font = menuData.labelFont[5];
        GUI.Label(MyAnimations.SineInFromTop(playingInstructions, animationFrame), "Excellent Shot!", menuData.guiSkin.label);
    }

    public virtual void DrawInstructSwat()
    {
        // This only stores "firstBounce" once and draws nothing.
        if (PlayerPrefs.GetString("firstBounce") != "true")
        {
            PlayerPrefs.SetString("firstBounce", "true");
        }
    }

    public virtual void DrawWasSwatted()
    {
        // The one-shot flag is cleared as in DrawCanRemoveOpponentCup, and "Swatted!" is drawn
        // either way.
        if (!(PlayerPrefs.GetString("dontShowSwatted") == "true"))
        {
            if (showGotBlocked)
            {
                showGotBlocked = false;
            }
        }
        menuData.guiSkin.label.font = menuData.labelFont[5];
        GUI.Label(MyAnimations.SineInFromTop(playingInstructions, animationFrame), "Swatted!", menuData.guiSkin.label);
    }

    public override void OnEnable()
    {
        // Sends a different gameplay label to webController depending on the stored match-mode
        // flag.
        if (PlayerPrefs.GetInt("skillz") == 1)
        {
            webController.GoogleAnalytics("GamePlay", "Skillz - Taking Turn");
        }
        else
        {
            webController.GoogleAnalytics("GamePlay", "Single Player - Playing Game");
        }
        isScrolling = false;
        // The flag is set here, but FadeBall(1f) below takes the opaque branch anyway. The ball
        // ends opaque and the tracer hidden, so nothing carries over from an earlier showing.
        canTurnTracerOn = true;
        hasForfeited = false;
        messages = string.Empty;
        base.OnEnable();
        isOldSchool = gameRules.IsOldSchool();
        useTracer = true;
        usePowerBar = true;
        isNetworked = false;
        isQuitting = false;
        intShown = false;
        FadeBall(1f);
        EndTraceBall();
    }

    public override void OnDisable()
    {
        // The flag is cleared before the ball is restored and the arcs hidden, so StartTraceBall
        // cannot show them again while the menu is disabled.
        canTurnTracerOn = false;
        base.OnDisable();
        intShown = false;
        FadeBall(1f);
        EndTraceBall();
    }

    public virtual void SetQuality(int q)
    {
        // For example, with a threshold of 1, qualities 0 and 1 turn economy on and 2 turns it
        // off.
        if (q <= qualityToStopDrawingAt)
        {
            economy = true;
        }
        else
        {
            economy = false;
        }
    }

    public override void SetEnabled(bool use)
    {
        // Unity calls OnEnable or OnDisable when this value changes, and those calls reset the
        // tracer and the ball.
        enabled = use;
    }

    /// <summary>
    /// The override has an empty body.
    /// </summary>
    public override void Main()
    {
    }
}
