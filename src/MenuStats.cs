/*
 * Draws a stats page for a list of player names. A horizontal toolbar of names in one scroll view
 * picks a player, and a second scroll view shows a text report that GetStatsInfo builds from
 * dataController's counters. Layout rectangles come from per-resolution tables chosen by
 * menuController.GetResolutionIndex(), and each one slides in through MyAnimations.SineInFromTop
 * with the inherited animationFrame. DrawStats uses immediate-mode GUI, so it must run inside
 * OnGUI. The report is rebuilt only when the selection changes, and OnEnable resets lastStatsFor
 * to force a fresh report.
 */
using System;

[Serializable]
[UnityEngine.AddComponentMenu("Scripts/Menus/SuperClasses/Stats")]
public class MenuStats : MyMenu
{
    /// <summary>
    /// Each of these four tables holds six entries, one per resolution index, so
    /// GetResolutionIndex() must return 0 to 5.
    /// </summary>
    private UnityEngine.Rect[] statsPlayerNamesScrollView;
    private UnityEngine.Rect[] statsStatsPagesScroll;
    private UnityEngine.Rect[] statsStatsScrollView;
    private UnityEngine.Rect[] statsBox;
    /// <summary>
    /// Scroll offsets persist across frames because GUI.BeginScrollView returns the updated
    /// position, which is stored back here.
    /// </summary>
    private UnityEngine.Vector2 statsScrollPos;
    private UnityEngine.Vector2 playerScrollPos;
    /// <summary>
    /// Index of the selected name in namesStats; the toolbar returns it on each GUI pass.
    /// </summary>
    protected int statsFor;
    /// <summary>
    /// The selection that the current statsText was built for; -1 matches no index, so the next
    /// draw rebuilds the text.
    /// </summary>
    protected int lastStatsFor;
    /// <summary>
    /// Cached report, so dataController is not queried on every GUI pass.
    /// </summary>
    private string statsText;

    public MenuStats()
    {
        // A UnityScript Array lists the Rects and ToBuiltin turns it into a typed array; the as
        // cast yields the Rect[].
        statsPlayerNamesScrollView = new UnityScript.Lang.Array(new object[]{
            new UnityEngine.Rect(7.5f, 45.0f, 225.0f, 39.75f),
            new UnityEngine.Rect(10.0f, 60.0f, 300.0f, 53.0f),
            new UnityEngine.Rect(12.5f, 75.0f, 375.0f, 66.25f),
            new UnityEngine.Rect(18.75f, 112.5f, 562.5f, 99.375f),
            new UnityEngine.Rect(18.75f, 112.5f, 562.5f, 99.375f),
            new UnityEngine.Rect(24.0f, 144.0f, 720.0f, 60.0f)
        }).ToBuiltin(typeof(UnityEngine.Rect)) as UnityEngine.Rect[];
        // Only the height differs per resolution here: x and y are 0, and DrawStats replaces the
        // width with 160 per name.
        statsStatsPagesScroll = new UnityScript.Lang.Array(new object[]{
            new UnityEngine.Rect(0.0f, 0.0f, 0.0f, 26.0f),
            new UnityEngine.Rect(0.0f, 0.0f, 0.0f, 35.0f),
            new UnityEngine.Rect(0.0f, 0.0f, 0.0f, 43.0f),
            new UnityEngine.Rect(0.0f, 0.0f, 0.0f, 65.0f),
            new UnityEngine.Rect(0.0f, 0.0f, 0.0f, 65.0f),
            new UnityEngine.Rect(0.0f, 0.0f, 0.0f, 60.0f)
        }).ToBuiltin(typeof(UnityEngine.Rect)) as UnityEngine.Rect[];
        statsStatsScrollView = new UnityScript.Lang.Array(new object[]{
            new UnityEngine.Rect(7.5f, 86.25f, 221.25f, 120.0f),
            new UnityEngine.Rect(10.0f, 115.0f, 295.0f, 160.0f),
            new UnityEngine.Rect(12.5f, 143.75f, 368.75f, 200.0f),
            new UnityEngine.Rect(18.75f, 215.625f, 553.125f, 300.0f),
            new UnityEngine.Rect(18.75f, 215.625f, 553.125f, 300.0f),
            new UnityEngine.Rect(18.75f, 215.625f, 553.125f, 300.0f)
        }).ToBuiltin(typeof(UnityEngine.Rect)) as UnityEngine.Rect[];
        // Serves both as the content area of the report scroll view and as the box drawn inside
        // it. Its height (780 to 1950) exceeds statsStatsScrollView's height (120 to 300), which
        // is what makes the report scroll.
        statsBox = new UnityScript.Lang.Array(new object[]{
            new UnityEngine.Rect(112.5f, 82.5f, 202.5f, 780.0f),
            new UnityEngine.Rect(150.0f, 110.0f, 270.0f, 1040.0f),
            new UnityEngine.Rect(187.5f, 137.5f, 337.5f, 1300.0f),
            new UnityEngine.Rect(281.25f, 206.25f, 506.25f, 1950.0f),
            new UnityEngine.Rect(281.25f, 206.25f, 506.25f, 1950.0f),
            new UnityEngine.Rect(281.25f, 206.25f, 506.25f, 1950.0f)
        }).ToBuiltin(typeof(UnityEngine.Rect)) as UnityEngine.Rect[];
        lastStatsFor = -1;
    }

    /// <summary>
    /// namesStats supplies the toolbar labels, and isAcrossNetwork must have at least as many
    /// entries because it is indexed with the same statsFor. A null or empty list takes the "No
    /// Stats Yet" branch instead.
    /// </summary>
    public virtual void DrawStats(string[] namesStats, bool[] isAcrossNetwork, bool extended)
    {
        if(namesStats != null && namesStats.Length > 0)
        {
            // Read once and reused for both the names view's content size and the toolbar
            // rectangle, so the two match.
            UnityEngine.Rect statsStatsPagesScrollOffset = statsStatsPagesScroll[menuController.GetResolutionIndex()];
            // Content width is 160 per name, so three names span 480 units. At resolution index 0,
            // where the view is 225 wide, the list scrolls sideways.
            playerScrollPos = UnityEngine.GUI.BeginScrollView( 
                MyAnimations.SineInFromTop(statsPlayerNamesScrollView[menuController.GetResolutionIndex()], animationFrame), 
                playerScrollPos, 
                new UnityEngine.Rect(
                    statsStatsPagesScrollOffset.x,
                    statsStatsPagesScrollOffset.y, 
                    160 * namesStats.Length,
                    statsStatsPagesScrollOffset.height
                )
            );
            // GUI.Toolbar returns the clicked button's index, or the previous statsFor when
            // nothing is clicked, and draws with custom style 0 of the menu skin.
            statsFor = 
                UnityEngine.GUI.Toolbar(
                    MyAnimations.SineInFromTop(
                        new UnityEngine.Rect(
                            statsStatsPagesScrollOffset.x, 
                            statsStatsPagesScrollOffset.y, 
                            160 * namesStats.Length,
                            statsStatsPagesScrollOffset.height
                        ),
                        animationFrame
                    ),
                    statsFor, 
                    namesStats, 
                    menuData.guiSkin.customStyles[0]
                );
            // Closes the names view before the report view opens; the Begin and End calls must
            // pair in this order.
            UnityEngine.GUI.EndScrollView();

            //Update text when needed
            if(statsFor != lastStatsFor)
            {
                // The index is recorded before the text is built, so later passes with the same
                // selection skip GetStatsInfo. A change in extended alone does not rebuild the
                // text.
                lastStatsFor = statsFor;
                statsText = GetStatsInfo(namesStats[statsFor], isAcrossNetwork[statsFor], extended);
            }

            // The content rectangle is statsBox, the same rectangle the box below is drawn into.
            statsScrollPos = UnityEngine.GUI.BeginScrollView(
                MyAnimations.SineInFromTop(statsStatsScrollView[menuController.GetResolutionIndex()], animationFrame),
                statsScrollPos, 
                statsBox[menuController.GetResolutionIndex()]
            );
            // The box, in custom style 2, and a 200 by 200 label at the content origin both draw
            // statsText.
            UnityEngine.GUI.Box(statsBox[menuController.GetResolutionIndex()], statsText, menuData.guiSkin.customStyles[2]);
            UnityEngine.GUI.Label(new UnityEngine.Rect(0.0f, 0.0f, 200.0f, 200.0f), statsText);
            UnityEngine.GUI.EndScrollView();
        }
        else
        {
            // Uses the same view and content size as the report, so the empty state keeps the
            // layout, with only a fixed 320 by 120 box inside.
            statsScrollPos = UnityEngine.GUI.BeginScrollView(
                MyAnimations.SineInFromTop(statsStatsScrollView[menuController.GetResolutionIndex()], animationFrame),
                statsScrollPos, 
                statsBox[menuController.GetResolutionIndex()]
            );
            UnityEngine.GUI.Box(new UnityEngine.Rect(0.0f, 0.0f, 320.0f, 120.0f), "No Stats Yet", menuData.guiSkin.customStyles[2]);
            UnityEngine.GUI.EndScrollView();
        }
    }

    /// <summary>
    /// Builds the report from dataController's lifetime counters keyed by nameForStats. With
    /// extended it appends a current-game section and also saves that game's score under the
    /// PlayerPrefs key "lastScore". A null name returns "No Data".
    /// </summary>
    public virtual string GetStatsInfo(string nameForStats, bool isAcrossNetwork, bool extended)
    {
        if(nameForStats != null)
        {
            string retVal = null;
            int gamesPlayed = dataController.GetGamesPlayed(nameForStats);
            int gamesWon = dataController.GetGamesWon(nameForStats);
            int overTimesPlayed = dataController.GetOverTimesPlayed(nameForStats);
            int overTimesWon = dataController.GetOverTimesWon(nameForStats);
            int shots = dataController.GetShots(nameForStats);
            int lobShots = dataController.GetLobShots(nameForStats);
            int throwShots = dataController.GetThrowShots(nameForStats);
            int bounceShots = dataController.GetBounceShots(nameForStats);
            int lobSuccessShots = dataController.GetLobSuccessShots(nameForStats);
            int throwSuccessShots = dataController.GetThrowSuccessShots(nameForStats);
            int bounceSuccessShots = dataController.GetBounceSuccessShots(nameForStats);
            // Summed from the three shot kinds; the total success rate below divides this same sum
            // by shots, the separately stored total.
            int successShots = lobSuccessShots + throwSuccessShots + bounceSuccessShots;
            float successLobPercent = ToPercentage(lobSuccessShots, lobShots);
            float successThrowPercent = ToPercentage(throwSuccessShots, throwShots);
            float successBouncePercent = ToPercentage(bounceSuccessShots, bounceShots);
            float successTotalPercent = ToPercentage(lobSuccessShots + throwSuccessShots + bounceSuccessShots, shots);
            float winPercent = ToPercentage(gamesWon, gamesPlayed);
            float overTimeWinPercent = ToPercentage(overTimesWon, overTimesPlayed);
            int greatShots = dataController.GetGreatShots(nameForStats);
            int excellentShots = dataController.GetExcellentShots(nameForStats);
            int score = dataController.GetScore(nameForStats);
            // Percentages are cast to int, which truncates: 2 successes in 3 shots gives 66.67 and
            // prints 66%.
            retVal = 
                ("Statistics for: " + nameForStats) + 
                "\n\n" +
                "Score: " + score +
                "\n" +
                "\nGames Played: " + gamesPlayed +
                "\nGames Won: " + gamesWon +
                "\nWin Rate: " + (int)winPercent + "%" +
                "\n" +
                "\nOver Times Played: " + overTimesPlayed +
                "\nOver Times Won: " + overTimesWon +
                "\nOver Time Win Rate: " + (int)overTimeWinPercent + "%" +
                "\n" +
                "\nTotal Success Rate: " + (int)successTotalPercent + "%" +
                "\n  Lob Success Rate: " + (int)successLobPercent + "%" +
                "\n  Throw Success Rate: " + (int)successThrowPercent + "%" +
                "\n  Bounce Success Rate: " + (int)successBouncePercent + "%" +
                "\n" +
                "\nTotal Shots: " + shots +
                "\n  Lob Shots: " + lobShots + 
                "\n  Throw Shots: " + throwShots +
                "\n  Bounce Shots: " + bounceShots + 
                "\n" +
                "\nTotal Success Shots: " + successShots +
                "\n  Lob Success Shots: " + lobSuccessShots + 
                "\n  Throw Success Shots: " + throwSuccessShots +
                "\n  Bounce Success Shots: " + bounceSuccessShots + 
                "\n" +
                "\nGreat Shots: " + greatShots +
                "\nExcellent Shots: " + excellentShots +
                "\n" + 
                "\n";
            // Current-game percentages are converted to int right away, with the same truncation
            // as above.
            if(extended)
            {
                int shotsCurrent = dataController.GetCurrentShots(nameForStats);
                int lobShotsCurrent = dataController.GetCurrentLobShots(nameForStats);
                int throwShotsCurrent = dataController.GetCurrentThrowShots(nameForStats);
                int bounceShotsCurrent = dataController.GetCurrentBounceShots(nameForStats);
                int lobSuccessShotsCurrent = dataController.GetCurrentLobSuccessShots(nameForStats);
                int throwSuccessShotsCurrent = dataController.GetCurrentThrowSuccessShots(nameForStats);
                int bounceSuccessShotsCurrent = dataController.GetCurrentBounceSuccessShots(nameForStats);
                int successShotsCurrent = lobSuccessShotsCurrent + throwSuccessShotsCurrent + bounceSuccessShotsCurrent;
                int greatShotsCurrent = dataController.GetCurrentGreatShots(nameForStats);
                int excellentShotsCurrent = dataController.GetCurrentExcellentShots(nameForStats);
                int successLobPercentCurrent = (int)ToPercentage(lobSuccessShotsCurrent, lobShotsCurrent);
                int successThrowPercentCurrent = (int)ToPercentage(throwSuccessShotsCurrent, throwShotsCurrent);
                int successBouncePercentCurrent = (int)ToPercentage(bounceSuccessShotsCurrent, bounceShotsCurrent);
                int successTotalPercentCurrent = (int)ToPercentage(lobSuccessShotsCurrent + 
                                                                    throwSuccessShotsCurrent + 
                                                                    bounceSuccessShotsCurrent, 
                                                                    shotsCurrent);
                int scoreCurrent = dataController.GetCurrentScore(nameForStats);
                // Written each time the extended text is built, which DrawStats does only when the
                // selection changes.
                UnityEngine.PlayerPrefs.SetInt("lastScore", scoreCurrent);
                retVal = 
                    retVal + 
                    "-----------------------------------\n" +
                    "CURRENT GAME\n" +
                    "-----------------------------------\n" +
                    "\n" +
                    "\nTotal Success Rate: " + successTotalPercentCurrent + "%" +
                    "\n  Lob Success Rate: " + successLobPercentCurrent + "%" +
                    "\n  Throw Success Rate: " + successThrowPercentCurrent + "%" +
                    "\n  Bounce Success Rate: " + successBouncePercentCurrent + "%" +
                    "\n" +
                    "\nTotal Shots: " + shotsCurrent +
                    "\n  Lob Shots: " + lobShotsCurrent + 
                    "\n  Throw Shots: " + throwShotsCurrent +
                    "\n  Bounce Shots: " + bounceShotsCurrent + 
                    "\n" +
                    "\nTotal Success Shots: " + successShotsCurrent +
                    "\n  Lob Success Shots: " + lobSuccessShotsCurrent + 
                    "\n  Throw Success Shots: " + throwSuccessShotsCurrent +
                    "\n  Bounce Success Shots: " + bounceSuccessShotsCurrent + 
                    "\n" +
                    "\nGreat Shots: " + greatShotsCurrent +
                    "\nExcellent Shots: " + excellentShotsCurrent +
                    "\n" + 
                    "\n";
            }
            return retVal;
        }
        else
        {
            return "No Data";
        }
    }

    /// <summary>
    /// Converts to float before dividing so integer division does not drop the fraction: 3 of 4
    /// gives 75. A total of 0 returns 0 instead of dividing by zero.
    /// </summary>
    public virtual float ToPercentage(int success, int total)
    {
        float successF = success;
        float totalF = total;
        if(total != 0)
            return ((successF / totalF) * 100);
        else
            return 0;
    }

    /// <summary>
    /// Each enable posts the "View Your Stats!" message through MyMenu's static AddGameInfo.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        MyMenu.AddGameInfo("View Your Stats!", true);
        lastStatsFor = -1;
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }
}
