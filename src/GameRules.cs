/*
 * Referees a two-player cup-throwing match. It creates the player avatars and gives each its
 * side's cups, watches the ball every frame, and decides turns, rebuttals, overtime, wins and
 * losses. Most state changes go out as Message calls on the selected Protocol component and come
 * back through the RPC methods here, which find the players by GameObject name, so a single-device
 * game and a networked game take the same path. Update starts the NextTurn2 coroutine once per
 * finished ball, using didNextTurn as a guard that NextTurn2 clears when it finishes. When the
 * PlayerPrefs key skillz is 1, a turn ends by writing match data to PlayerPrefs and switching to a
 * waiting state; otherwise SetGameOver scores and saves both players.
 */
using UnityEngine;
using System;

using Prime31;

using System.Collections;

using Array = UnityScript.Lang.Array;



[System.Serializable]
public class GameRules : MonoBehaviour , UsesInput , ReceiveGameStates , Resets {

	
	public string gameType = "BeerPongClassicXX.XX.XX";
		/// <summary>
		/// Its viewer is switched to the player who should be watched locally at game start, at
		/// overtime, and when a rebuttal or a new turn passes to the opponent.
		/// </summary>
		public CameraController gameCamera;
	
	/// <summary>
	/// Spawned by CreatePlayer when isHuman is true. The prefab needs Player and HumanPlayer
	/// components, because CreatePlayer and SetIsInputEnabled fetch them without checking for null.
	/// </summary>
	public GameObject humanPrefab;
	
	/// <summary>
	/// Spawned for computer players. It needs Player and AIPlayer components, because CreatePlayer
	/// sets the difficulty on the AIPlayer it fetches.
	/// </summary>
	public GameObject aiPrefab;
	
	/// <summary>
	/// Candidate protocol objects, picked by GameObject name or by index in the SetProtocol
	/// overloads. Both overloads fall back to element 0, so the array needs at least one entry.
	/// </summary>
	public GameObject[] protocols;

	public int tempCounter;
	

	/// <summary>
	/// Set by SetGameOver the first time a local human beats AI difficulty 8, 9 or 10, with
	/// tableUnlocked holding table index 0, 1 or 2. CreateNewGame resets them to false and -1.
	/// </summary>
	private bool didUnlockTable = false;
	private int tableUnlocked;
	
	/// <summary>
	/// Target block in the table texture for SelectTable: it starts at x 512, y 512 and is 188 wide
	/// by 512 tall. The same width and height are read from the lower-left corner of the loaded
	/// texture.
	/// </summary>
	private Rect tableRect = new Rect(512,512,188,512);
	/// <summary>
	/// Name of the last table passed to SelectTable. CreateNewGame sends it through the protocol
	/// again at the start of every game.
	/// </summary>
	private string myTable;
	
	/// <summary>
	/// Cleared when a throw or a cup sink arrives by RPC, and set only through SetIsProcessing.
	/// </summary>
	private bool isProcessing;
	/// <summary>
	/// Real time since startup, stamped on every SetIsServer call. SetOpponentIsServer compares it
	/// with the peer's stamp to settle which side acts as server.
	/// </summary>
	private float timeOfServerCreation;
	private bool isServer;
	
	/// <summary>
	/// Every game event is sent as a Message call on this component and comes back through the RPC
	/// methods below, both on one device and across the network.
	/// </summary>
	private Protocol currentProtocol;
	/// <summary>
	/// A UnityScript Array used as a first-in, first-out queue: AddGameInfo pushes onto the end and
	/// GetNextMessage shifts from the front.
	/// </summary>
	private Array messages;
	
	/// <summary>
	/// Last state given to SetGameState. The disconnect handlers act only in the Playing or
	/// GameOver states.
	/// </summary>
	private string gameState;
	private bool isNetworkedGame = false;
	
	/// <summary>
	/// When false, a player who clears every cup wins at once, with no rebuttal or overtime.
	/// IsOldSchool reports the inverse, and GetUseTracer also requires this to be true.
	/// </summary>
	private bool canOverTime;
	
	private bool useTracer;
	private bool usePowerBar;
	private bool useOscillation;
	
	/// <summary>
	/// Passed to each new player through SetBonusAfterShots. HasBonus then decides in NextTurn2
	/// whether a finished turn earns more shots.
	/// </summary>
	private int bonusShots;
	
	private int shootStyle;
	
	/// <summary>
	/// Update does nothing until this is 2. CreateNewGame sets it only inside its two-player
	/// branch.
	/// </summary>
	private int numberOfPlayers;
	private bool wantsToPlayAgain;
	private bool isStarted = false;
	
	/// <summary>
	/// Makes Update start at most one NextTurn2 per finished ball. NextTurn2 clears it when it runs
	/// to its end, and new games and overtime clear it too; a NextTurn2 that exits through yield
	/// break leaves it set.
	/// </summary>
	private bool didNextTurn;
	
	/// <summary>
	/// Set once Update has sent the game-over or overtime messages, so the same outcome is not sent
	/// again on later frames while the player flags stay true. CreateNewGame and CreateOverTimeGame
	/// clear it.
	/// </summary>
	private bool wasReset;
	
	private GameObject leftPlayer1Obj;
	private GameObject rightPlayer1Obj;
	
	/// <summary>
	/// Display names and saved scores that CreatePlayer puts on each avatar. Local games read them
	/// from DataController, networked games get them from SetPlayerNameAndScore, and SetGameOver
	/// empties the names.
	/// </summary>
	private string leftPlayer1DefaultName = string.Empty;
	private string rightPlayer1DefaultName = string.Empty;

	private string skillzTourneyName = string.Empty;
	
	private int leftPlayer1Score;
	private int rightPlayer1Score;
	
	private GameObject ballObj;
	
	private Player leftPlayer1;
	private Player rightPlayer1;
	/// <summary>
	/// Set by the SetWinnerAndLoser RPC and read by SetGameOver, so that message has to arrive
	/// before the game-over message. CreateNewGame clears both.
	/// </summary>
	private Player winner;
	private Player loser;
	
	private BallController ball;
	
	/// <summary>
	/// The player who first cleared all cups, and the one then owed a rebuttal. Update uses them to
	/// send the overtime message, and an overtime win is counted only while both are set.
	/// </summary>
	private Player originalWinner1;
	private Player originalLoser1;


	/// <summary>
	/// wentIntoOverTime marks that CreateOverTimeGame ran this match. setRebuttle stops Update from
	/// starting the rebuttal hand-off twice, and ShownRebuttle limits the rebuttal alert to one per
	/// game.
	/// </summary>
	private bool wentIntoOverTime = false;
	private bool setRebuttle = false;
	private bool ShownRebuttle = false;

	/// <summary>
	/// Number of cups a player must sink to win. CreateNewGame sets both values, and
	/// CreateOverTimeGame copies overTimeGameCups into startingCups.
	/// </summary>
	private int startingCups;
	private int overTimeGameCups;
	private bool tracerWasUsedThisGame = false;
	
	/// <summary>
	/// Scratch reference reused by Update, CreatePlayer and SetGameOver whenever an AI opponent's
	/// difficulty is needed.
	/// </summary>
	private AIPlayer aiPlayer;
	
	private DataController dataController;
	private GameController gameController;
	private MenuPlaying playingMenu;
	
	/// <summary>
	/// Snapshot of the ball flags that HandleSend fills, sends and cleans every frame.
	/// </summary>
	private SimpleBall simpleBall;
	private bool lastIsConnected = false;
	
	/// <summary>
	/// True when the last message taken by GetNextMessage contained a colon. While it is true,
	/// AddGameInfo does not clear the queue for an immediate message.
	/// </summary>
	private bool lastMessageIsChat = false;
	/// <summary>
	/// Limits the full-screen ad request to one per turn: Update sets it after asking, and
	/// NextTurn2 clears it when it runs to its end.
	/// </summary>
	private bool AttemptedAdShow = false;

	/// <summary>
	/// Only changes which log line Forfeit writes, and Forfeit clears it.
	/// </summary>
	private bool didIForfeit = false;


	/// <summary>
	/// Index last passed to SelectAiPlayer, returned by getAiPlayer.
	/// </summary>
	private int currentAiPlayerShown;
	
	/// <summary>
	/// Working copy of the statistics of whichever player CalculateScore scored last; each call
	/// overwrites these fields.
	/// </summary>
	public float currentTotalShots = 0;
	public float currentLobShots  = 0;

	public float currentThrowShots = 0;

	public float currentBounceShots = 0;

	public float currentLobSuccessShots = 0;

	public float currentThrowSuccessShots = 0;
	
	public float currentBounceSuccessShots = 0;

	public float currentTotalSuccessShots = 0;
	
	public float currentGreatShots = 0;
	public float currentExcellentShots = 0;
	/// <summary>
	/// The rates come from Utilities.ToPercentage of successes over attempts, and the miss counts
	/// below are attempts minus successes.
	/// </summary>
	public float currentLobSuccessRate = 0;
	public float currentThrowSuccessRate = 0;
	public float currentBounceSuccessRate = 0;
	public float currentTotalSuccessRate = 0;
	public float currentLobMissShots = 0;
	public float currentThrowMissShots = 0;
	public float currentBounceMissShots = 0;

	public float currentOvertimeWins = 0;

	public float currentOvertimeGames = 0;
	
	
	WebController webController;
	
	/// <summary>
	/// Starts with protocols[0] and this peer marked as server, which also stamps
	/// timeOfServerCreation. The controllers and the ball are found by fixed scene names, so
	/// objects named GameControl, Playing, WebControl and Ball must exist when this runs, or the
	/// calls on the missing object throw.
	/// </summary>
	public virtual void Awake() {
		SetProtocol(0);
		SetIsServer(true);
		
		lastMessageIsChat = false;
		tracerWasUsedThisGame = false;
		canOverTime = true;
		shootStyle = 1;

		gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;

		dataController = GameObject.Find("GameControl").GetComponent(typeof(DataController)) as DataController;

		playingMenu = GameObject.Find("Playing").GetComponent(typeof(MenuPlaying)) as MenuPlaying;

		webController = GameObject.Find("WebControl").GetComponent(typeof(WebController)) as WebController;
		
		ballObj = GameObject.Find("Ball");
		ball = ballObj.GetComponent(typeof(BallController)) as BallController;
		
		simpleBall = new SimpleBall();
		
		didIForfeit = false;
		isNetworkedGame = false;
		AttemptedAdShow = false;
	}
	

	public virtual void Update() {
		
		// Runs on every enabled frame, even before a game exists, so the ball state is sent
		// continuously.
		HandleSend();
		
		
		// Nothing below runs until CreateNewGame has built both avatars and set two players.
		if(numberOfPlayers == 2 && rightPlayer1Obj != null && leftPlayer1Obj != null ) {
			
			string name = null;
			Player currentPlayer = null;
			Player otherPlayer = null;

			//show full screen ad
			if(!AttemptedAdShow)
			{
				// The ad is requested as soon as either player holds the turn. AttemptedAdShow
				// keeps it to one request until NextTurn2 clears the flag.
				if(rightPlayer1.IsTurn() || leftPlayer1.IsTurn())
				{
					StartCoroutine(webController.ShowInt());
					AttemptedAdShow = true;
				}
			}


			// In skillz mode, Update only watches for the ball to finish. Wins, rebuttals and
			// overtime are decided in NextTurn2 from the data saved in PlayerPrefs.
			if(PlayerPrefs.GetInt("skillz") == 1)
			{

				// ShownRebuttle keeps this alert to once per game, and CreateNewGame resets it.
				if(PlayerPrefs.GetInt("SkillzRebuttle") == 1 && ShownRebuttle == false)
				{
					skillzTourneyName = PlayerPrefs.GetString("skillzTourneyName");
					webController.GoogleAnalytics("GamePlay", "Skillz - Taking Rebuttal Shots - " + skillzTourneyName);

					Prime31.EtceteraAndroid.showAlert("Rebuttal!", PlayerPrefs.GetString("skillzOpponentName")+" has hit all of thier cups! Your last chance is to hit all of your remaining cups without missing to go into overtime! ", "Start Rebuttal Shots");

					ShownRebuttle = true;
				}

				
				// didNextTurn stops a new NextTurn2 from starting on every frame while the ball
				// stays done. The right player's name is passed as thrower here, and NextTurn2
				// checks IsTurn before each action.
				if (ball.IsDone() && !didNextTurn) {
				
					Debug.Log ("Run NextTurn2...");
					Debug.Log("RP CS: "+rightPlayer1.GetCupsSank() + " | LP CS:" +leftPlayer1.GetCupsSank());

				
					StartCoroutine( NextTurn2(rightPlayer1.gameObject.name, leftPlayer1.gameObject.name, false) );
					
					didNextTurn = true;
				
				}
			}
			else
			{
			
				if(rightPlayer1.IsTurn()) {
				
					name = rightPlayer1.GetName();
					currentPlayer = rightPlayer1;
					otherPlayer = leftPlayer1;
				}
				
				if(leftPlayer1.IsTurn()) {
				
					name = leftPlayer1.GetName();
					currentPlayer = leftPlayer1;
					otherPlayer = rightPlayer1;
				}
				
				// A player whose sunk count has reached startingCups, but who is not yet flagged
				// as winner, is announced as the winner. For example, with 10 starting cups a left
				// player at 10 gets MessageWonTheGame; once WonTheGame marks them, this check
				// stops firing.
				if(leftPlayer1.GetCupsSank() >= startingCups && !leftPlayer1.IsWinner())
				{
				
					currentProtocol.MessageWonTheGame(leftPlayer1.gameObject.name);
			
				}
				else if(rightPlayer1.GetCupsSank() >= startingCups && !rightPlayer1.IsWinner())
				{
				
					currentProtocol.MessageWonTheGame(rightPlayer1.gameObject.name);
				}
				
						
				//We had a REBUTTLE Win, Create Overtime Game!
				if(leftPlayer1.IsWinner() && rightPlayer1.IsWinner() && !wasReset) {
					
					
					// Both players flagged as winners means the rebuttal succeeded, so an overtime
					// game is created for the original pair. wasReset blocks a repeat until
					// CreateOverTimeGame clears it.
					wasReset = true;
					currentProtocol.MessageCreateOverTimeGame(originalWinner1.gameObject.name, originalLoser1.gameObject.name);
			
				}
				
				//Last Regular Ball, Winner Won!
				else if(leftPlayer1.IsWinner() && rightPlayer1.IsLoser() && !wasReset) {
					
					// Left won and right lost. The winner pair is sent first because SetGameOver
					// reads winner and loser; then the records are updated here and sent in full.
					currentProtocol.MessageSetWinnerAndLoser(leftPlayer1.gameObject.name, rightPlayer1.gameObject.name);
					
					leftPlayer1.record.gamesPlayed = leftPlayer1.record.gamesPlayed + 1;
					rightPlayer1.record.gamesPlayed = rightPlayer1.record.gamesPlayed + 1;
					
					// The winner's game is counted here. Just below, an overtime win is counted
					// only when wentIntoOverTime is set and a rebuttal pair exists;
					// CreateOverTimeGame clears that pair, so it must be set again during the
					// overtime game.
					leftPlayer1.record.gamesWon = leftPlayer1.record.gamesWon + 1;
					
					//If we went into overtime, count the overtime win
					if(wentIntoOverTime == true && originalWinner1 != null && originalLoser1 != null)
						leftPlayer1.record.overTimesWon = leftPlayer1.record.overTimesWon + 1;
					
					// lastComputerVS is recorded only when a human plays an AI: a left human who
					// beat the AI records a win, and a right human who lost to it records a loss.
					if(leftPlayer1.IsHuman() && !rightPlayer1.IsHuman()) {
						aiPlayer = rightPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
						leftPlayer1.record.lastComputerVS = aiPlayer.GetAIDifficulty();
						leftPlayer1.record.lastComputerWin = true;
					}
					else if(!leftPlayer1.IsHuman() && rightPlayer1.IsHuman()) {
						
						aiPlayer = leftPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
						
						rightPlayer1.record.lastComputerVS = aiPlayer.GetAIDifficulty();
						rightPlayer1.record.lastComputerWin = false;
					}
					
					wasReset = true;
			
					// The right player's sixteen values come first, then the left player's,
					// matching the parameter order of SetGameOver.
					currentProtocol.MessageSetGameOver(rightPlayer1.record.score, rightPlayer1.record.gamesPlayed, rightPlayer1.record.gamesWon, rightPlayer1.record.overTimesPlayed, rightPlayer1.record.overTimesWon, rightPlayer1.record.lastComputerVS, rightPlayer1.record.lastComputerWin, rightPlayer1.record.shots, rightPlayer1.record.lobShots, rightPlayer1.record.lobSuccessShots, rightPlayer1.record.throwShots, rightPlayer1.record.throwSuccessShots, rightPlayer1.record.bounceShots, rightPlayer1.record.bounceSuccessShots, rightPlayer1.record.greatShots, rightPlayer1.record.excellentShots, leftPlayer1.record.score, leftPlayer1.record.gamesPlayed, leftPlayer1.record.gamesWon, leftPlayer1.record.overTimesPlayed, leftPlayer1.record.overTimesWon, leftPlayer1.record.lastComputerVS, leftPlayer1.record.lastComputerWin, leftPlayer1.record.shots, leftPlayer1.record.lobShots, leftPlayer1.record.lobSuccessShots, leftPlayer1.record.throwShots, leftPlayer1.record.throwSuccessShots, leftPlayer1.record.bounceShots, leftPlayer1.record.bounceSuccessShots, leftPlayer1.record.greatShots, leftPlayer1.record.excellentShots);
				}
				else if(rightPlayer1.IsWinner() && leftPlayer1.IsLoser() && !wasReset) {
					
					// Same as the left-win branch with the sides swapped, including the
					// overtime-win rule and the computer result.
					currentProtocol.MessageSetWinnerAndLoser(rightPlayer1.gameObject.name, leftPlayer1.gameObject.name);
					
					leftPlayer1.record.gamesPlayed = leftPlayer1.record.gamesPlayed + 1;
					rightPlayer1.record.gamesPlayed = rightPlayer1.record.gamesPlayed + 1;
					rightPlayer1.record.gamesWon = rightPlayer1.record.gamesWon + 1;
					if(wentIntoOverTime == true && originalWinner1 != null && originalLoser1 != null)
						rightPlayer1.record.overTimesWon = rightPlayer1.record.overTimesWon + 1;
					
					if(rightPlayer1.IsHuman() && !leftPlayer1.IsHuman()) {
						aiPlayer = leftPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
						rightPlayer1.record.lastComputerVS = aiPlayer.GetAIDifficulty();
						rightPlayer1.record.lastComputerWin = true;
					}
					else if(!rightPlayer1.IsHuman() && leftPlayer1.IsHuman()) {
						aiPlayer = rightPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
						
						leftPlayer1.record.lastComputerVS = aiPlayer.GetAIDifficulty();
						leftPlayer1.record.lastComputerWin = false;
					}
					
					wasReset = true;
					
					currentProtocol.MessageSetGameOver(rightPlayer1.record.score, rightPlayer1.record.gamesPlayed, rightPlayer1.record.gamesWon, rightPlayer1.record.overTimesPlayed, rightPlayer1.record.overTimesWon, rightPlayer1.record.lastComputerVS, rightPlayer1.record.lastComputerWin, rightPlayer1.record.shots, rightPlayer1.record.lobShots, rightPlayer1.record.lobSuccessShots, rightPlayer1.record.throwShots, rightPlayer1.record.throwSuccessShots, rightPlayer1.record.bounceShots, rightPlayer1.record.bounceSuccessShots, rightPlayer1.record.greatShots, rightPlayer1.record.excellentShots, leftPlayer1.record.score, leftPlayer1.record.gamesPlayed, leftPlayer1.record.gamesWon, leftPlayer1.record.overTimesPlayed, leftPlayer1.record.overTimesWon, leftPlayer1.record.lastComputerVS, leftPlayer1.record.lastComputerWin, leftPlayer1.record.shots, leftPlayer1.record.lobShots, leftPlayer1.record.lobSuccessShots, leftPlayer1.record.throwShots, leftPlayer1.record.throwSuccessShots, leftPlayer1.record.bounceShots, leftPlayer1.record.bounceSuccessShots, leftPlayer1.record.greatShots, leftPlayer1.record.excellentShots);
				}
				else if(leftPlayer1.IsWinner() && !rightPlayer1.HasHadRebuttle() && !setRebuttle) { 
					
				// Left cleared its cups first and right has not had a rebuttal. With overtime
				// allowed, NextTurn2 in rebuttal mode hands the turn to the right player. Without
				// it, the right player is flagged as having shot rebuttals and as the loser, so
				// the left-win branch above fires on a later frame.
				originalWinner1 = leftPlayer1;
				originalLoser1 = rightPlayer1;

				if(canOverTime)
					StartCoroutine( NextTurn2(leftPlayer1.gameObject.name, rightPlayer1.gameObject.name, true) );
				
				// didNextTurn and setRebuttle are set on both paths, so the normal turn logic and
				// this branch stay idle afterwards.
				didNextTurn = true;
				
				setRebuttle = true;
					
					if(!canOverTime)
					{
					currentProtocol.MessageShootRebuttleShots(rightPlayer1.gameObject.name);
					currentProtocol.MessageLostTheGame(rightPlayer1.gameObject.name);
					
					currentProtocol.MessageEndTurn(rightPlayer1.gameObject.name);
					}

				}
				
				else if(rightPlayer1.IsWinner() && !leftPlayer1.HasHadRebuttle() && !setRebuttle) { 
				
					// Same as the left-winner rebuttal branch with the sides swapped.
					originalWinner1 = rightPlayer1;
					originalLoser1 = leftPlayer1;
					
					if(canOverTime)
						StartCoroutine( NextTurn2(rightPlayer1.gameObject.name, leftPlayer1.gameObject.name, true) );
				
					didNextTurn = true;
				
					setRebuttle = true;
					
					if(!canOverTime)
					{
					currentProtocol.MessageShootRebuttleShots(leftPlayer1.gameObject.name);
					currentProtocol.MessageLostTheGame(leftPlayer1.gameObject.name);
					
					currentProtocol.MessageEndTurn(leftPlayer1.gameObject.name);
					}
				}
				else if (ball.IsDone() && !didNextTurn) {
					
					// An ordinary finished ball: whoever holds the turn is passed as the thrower.
					if(rightPlayer1.IsTurn())
						StartCoroutine( NextTurn2(rightPlayer1.gameObject.name, leftPlayer1.gameObject.name, false) );
					else if(leftPlayer1.IsTurn())
						StartCoroutine( NextTurn2(leftPlayer1.gameObject.name, rightPlayer1.gameObject.name, false) );
					
					didNextTurn = true;
				}
			}
			
		}
	}
	
	
	/// <summary>
	/// Stores the state and stops coroutines on moving to any state other than Paused or Playing,
	/// except Options or Help entered from Paused, so a pending NextTurn2 survives a pause and its
	/// menus. The component stays enabled only while Playing; disabling it stops Update but not
	/// coroutines that are already running.
	/// </summary>
	public virtual void SetGameState(string currentState, string lastState) {
		
		gameState = currentState;
		
		if(currentState != "Paused" && currentState != "Playing")
			if(lastState != "Paused" || currentState != "Options")
				if(lastState != "Paused" || currentState != "Help")
		StopAllCoroutines();
		
		if(currentState == "Playing")
			this.enabled = true;
		else
			this.enabled = false;
	}
	
	
	/// <summary>
	/// Reports the cup the last ball sank. The cup's owner is the opponent, and the cup is named by
	/// its parent object because SinkCup finds it by that name and takes the CupController from its
	/// children. With no sunk cup it returns before sending anything, so a miss produces no
	/// message.
	/// </summary>
	public virtual void HandleBallSink(Player thrower) {

		GameObject lastCupSank;
		CupController lastCupController;
		GameObject owner;
		Player opponent;
		
		lastCupSank = ball.GetLastCupSank();
		
		if(lastCupSank != null) {
			lastCupController = lastCupSank.GetComponent(typeof(CupController)) as CupController;
			owner = lastCupController.GetOwnerObj();
			opponent = owner.GetComponent(typeof(Player)) as Player;
		}
		else {
			return;
		}
		
			currentProtocol.MessageSinkCup(thrower.gameObject.name, opponent.gameObject.name, lastCupController.transform.parent.gameObject.name, true);
		
		// A bounce adds the bounce-shot message to the plain sink report.
		if(ball.DidBounce()) {

			currentProtocol.MessageAddGameInfo(thrower.GetName() + " got a bounce shot!", false);
			currentProtocol.MessageGotBounceTableShot(thrower.gameObject.name);
		}
		else {
			currentProtocol.MessageAddGameInfo(thrower.GetName() + " sank a cup!", false);
		}
	}
	
	
	/// <summary>
	/// Spawns the human or AI prefab at the origin and names it objName. Only LeftPlayer1 and
	/// RightPlayer1 pick a side, a stored name, a saved score and a cup tag, and every cup with
	/// that tag gets this avatar as its owner. isAcrossNetwork marks the avatar as driven by the
	/// remote peer.
	/// </summary>
	public virtual Player CreatePlayer(string objName, bool isHuman, int aiDifficulty, int reracks, bool isAcrossNetwork) {
		
		GameObject newAvatar = null;
		
		if(isHuman) {
			newAvatar = (GameObject)Instantiate(humanPrefab, Vector3.zero, Quaternion.identity);
		}
		else {
			newAvatar = (GameObject)Instantiate(aiPrefab, Vector3.zero, Quaternion.identity);
		}
		
		newAvatar.name = objName;
		
		Player player = newAvatar.GetComponent(typeof(Player)) as Player;
		GameObject[] cups = null;
		
		player.SetIsAcrossNetwork(isAcrossNetwork);
		
		if(newAvatar.name == "LeftPlayer1") {
			
			leftPlayer1Obj = newAvatar;
			leftPlayer1 = player;
			leftPlayer1.SetIsOnLeftSideOfTable(true);
			leftPlayer1.SetName(leftPlayer1DefaultName);
			leftPlayer1.record.score = leftPlayer1Score;
			cups = GameObject.FindGameObjectsWithTag("LeftSideCup");
		}
		else if(newAvatar.name == "RightPlayer1") {
			
			rightPlayer1Obj = newAvatar;
			rightPlayer1 = player;
			rightPlayer1.SetIsOnLeftSideOfTable(false);
			rightPlayer1.SetName(rightPlayer1DefaultName);
			rightPlayer1.record.score = rightPlayer1Score;
			cups = GameObject.FindGameObjectsWithTag("RightSideCup");
		}
		
		// Cups whose children hold no CupController are skipped.
		for(int i=0; i<cups.Length; i++) {
			
			CupController cup = (CupController)cups[i].GetComponentInChildren(typeof(CupController));
			if(cup != null) {
				
					cup.SetOwner(newAvatar);
			}
		}
			
		
		player.SetBonusAfterShots(bonusShots);
		
		if(isHuman) {
			
			HumanPlayer humanPlayer = player.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
			humanPlayer.SetUseOscillation(useOscillation);
		}
		else {
			
			// The name starts as the difficulty, padded with a leading space below 10, and values
			// 0 to 10 replace it with a fixed name. Other values keep the number: 12 gives 12, and
			// -1 gives a space followed by -1.
			string nameString = String.Empty;
			
			if(aiDifficulty < 10)
				nameString += " ";
			
			nameString += aiDifficulty + "";
			
			if(aiDifficulty == 0) {
				nameString = "Sue";
			}
			else if(aiDifficulty == 1) {
				nameString = "Ashley";
			}
			else if(aiDifficulty == 2) {
				nameString = "Laura";
			}
			else if(aiDifficulty == 3) {
				nameString = "Chris";
			}
			else if(aiDifficulty == 4) {
				nameString = "Tiffany";
			}
			else if(aiDifficulty == 5) {
				nameString = "Brittney";
			}
			else if(aiDifficulty == 6) {
				nameString = "Devin";
			}
			else if(aiDifficulty == 7) {
				nameString = "Scarlet";
			}
			else if(aiDifficulty == 8) {
				nameString = "Cody";
			}
			else if(aiDifficulty == 9) {
				nameString = "Josh";
			}
			else if(aiDifficulty == 10) {
				nameString = "Corey";
			}

			
			player.SetName(nameString);
		}
		
		player.SetIsHuman(isHuman);
		
		player.SetReracks(reracks);
		
		if(!isHuman) {
			aiPlayer = player.GetComponent(typeof(AIPlayer)) as AIPlayer;
			aiPlayer.SetAIDifficulty(aiDifficulty);
		}
		
		return player;

	}
	
	/// <summary>
	/// Turns a successful rebuttal into an overtime game between w, the first to clear its cups,
	/// and l. Both players count an overtime played, the win target becomes overTimeGameCups, and
	/// both are reset to that many cups with false as the new-game flag.
	/// </summary>
	[RPC]
	public virtual void CreateOverTimeGame(String w, String l) {
		
		Player winner1 = (GameObject.Find(w).GetComponent(typeof(Player)) as Player);
		Player loser1 = (GameObject.Find(l).GetComponent(typeof(Player)) as Player);
		
		winner1.record.overTimesPlayed = winner1.record.overTimesPlayed + 1;
		loser1.record.overTimesPlayed = loser1.record.overTimesPlayed + 1;
		
		wentIntoOverTime = true;
		
		startingCups = overTimeGameCups;
		
		winner1.Reset(overTimeGameCups, false);
		loser1.Reset(overTimeGameCups, false);
		
		// The camera follows the loser when the winner is a remote human, or an AI facing a human
		// loser; otherwise it follows the winner.
		if((winner1.IsHuman() && winner1.IsAcrossNetwork()) || (!winner1.IsHuman() && loser1.IsHuman())) {
			gameCamera.SetViewer(loser1);
			gameCamera.Reset();
		}
		else {
			gameCamera.SetViewer(winner1);
			gameCamera.Reset();
		}
		
		// Both turns are ended before the winner's turn starts, so only the winner holds the turn.
		// The ball then goes to the winner's throw position and ignores the winner's own cups.
		winner1.EndTurn();
		loser1.EndTurn();
		winner1.StartTurn();
		
		currentProtocol.MessageResetForTurn(winner1.GetThrowPosition());
		
		if(winner1.IsOnLeftSideOfTable()) {
			currentProtocol.MessageIgnoreCupsWithTag("LeftSideCup");
		}
		else {
			currentProtocol.MessageIgnoreCupsWithTag("RightSideCup");
		}
		
		// The rebuttal and guard flags are cleared so Update judges the overtime game from the
		// start.
		setRebuttle = false;
		
		originalWinner1 = null;
		originalLoser1 = null;
		
		wasReset = false;
		didNextTurn = false;
		
		wantsToPlayAgain = true;
		isStarted = true;
	}
	
	/// <summary>
	/// Sets up a new match. A local game switches to the SingleDevice protocol, falling back to
	/// protocols[0] if no protocol has that name, and loads both default names and scores from
	/// DataController. A networked game keeps the current protocol and gets names by RPC. Players
	/// are created only in the two-player case.
	/// </summary>
	public virtual void CreateNewGame(int numOfPlayers, string[] players, bool[] isHumans, int[] aiDifficulties, int[] reracks, int startCups, int otCups, string gameMode, bool canOT, bool canUseTracer, bool usePB, bool useOsc, int bs, bool isNewGame, bool isNetworkedGame) {
		
		gameController.SetGameState("Playing");
		
		bool load = !isNewGame;
		
		didUnlockTable = false;
		tableUnlocked = -1;
		
		this.SetIsNetworkedGame(isNetworkedGame);
		
		if(!isNetworkedGame)
			SetProtocol("SingleDevice");
		
		
		if(!isNetworkedGame) {
			leftPlayer1DefaultName = dataController.GetDefaultName("LeftPlayer1");
			rightPlayer1DefaultName = dataController.GetDefaultName("RightPlayer1");
			leftPlayer1Score = dataController.GetScore(leftPlayer1DefaultName);
			rightPlayer1Score = dataController.GetScore(rightPlayer1DefaultName);
		}
		
		winner = null;
		loser = null;
		
		canOverTime = canOT;
		
		usePowerBar = usePB;
		useOscillation = useOsc;
		bonusShots = bs;
		
		this.SetUseTracer(canUseTracer);
		
		// The ball starts out ignoring cups tagged RightSideCup; later StartTurn messages switch
		// this to the shooter's own side.
		currentProtocol.MessageIgnoreCupsWithTag("RightSideCup");
		
		// The table is sent through the protocol so the peer applies the same texture.
		currentProtocol.MessageChangeTexture("Table", myTable);
		
		
		if(numOfPlayers == 2) {
			
			// The old avatars are destroyed first, so CreatePlayer's names and later
			// GameObject.Find lookups reach the new ones.
			Utilities.DestroyIfExists("LeftPlayer1");
			Utilities.DestroyIfExists("RightPlayer1");
			
			Player player1 = null;
			Player player2 = null;
			
			if(isNetworkedGame) {
			
				// On the server players[1] is the remote avatar, and on a client players[0] is, so
				// each peer drives one avatar.
				player1 = CreatePlayer(players[0], isHumans[0], aiDifficulties[0], reracks[0], !isServer);
				player2 = CreatePlayer(players[1], isHumans[1], aiDifficulties[1], reracks[1], isServer);
			}
			else {
				player1 = CreatePlayer(players[0], isHumans[0], aiDifficulties[0], reracks[0], false);
				player2 = CreatePlayer(players[1], isHumans[1], aiDifficulties[1], reracks[1], false);
			}
			
			// Each player is limited to two shots per turn.
			player1.SetMaxNumOfShots(2);
			player2.SetMaxNumOfShots(2);
			
			// This overwrites, from the current useTracer, the flag that SetUseTracer can only
			// turn on.
			if(useTracer)
				tracerWasUsedThisGame = true;
			else
				tracerWasUsedThisGame = false;
			
			numberOfPlayers = numOfPlayers;
			
			startingCups = startCups;
			overTimeGameCups = otCups;
			
			wentIntoOverTime = false;
			setRebuttle = false;

			startingCups = startCups;
			// player1 takes the first turn: both players are reset to startingCups, and only
			// player1 is started after the EndTurn calls.
			player1.Reset(startingCups, isNewGame);
			player1.EndTurn();
			player1.StartTurn();
			player2.Reset(startingCups, isNewGame);
			player2.EndTurn();
			
			
			// The right player's name is sent whenever it is known, the left one only in local
			// games; a networked client sends its own name through HandleConnect.
			if(rightPlayer1DefaultName != string.Empty)
				currentProtocol.MessageSetPlayerNameAndScore("RightPlayer1", rightPlayer1DefaultName, rightPlayer1Score);
			
			if(leftPlayer1DefaultName != string.Empty && !isNetworkedGame)
				currentProtocol.MessageSetPlayerNameAndScore("LeftPlayer1", leftPlayer1DefaultName, leftPlayer1Score);
			
			originalWinner1 = null;
			originalLoser1 = null;
			
			wasReset = false;
			didNextTurn = false;
			ShownRebuttle = false;
			
			wantsToPlayAgain = true;
			isStarted = true;
			
			// The viewer set here is replaced after MessageResetForTurn: the final viewer is
			// player1 when it is local, and player2 when player1 is across the network.
			if(player2.IsHuman() && !player2.IsAcrossNetwork() && !player1.IsHuman()) {
				gameCamera.SetViewer(player2);
				gameCamera.Reset();
			}
			else {
				gameCamera.SetViewer(player1);
				gameCamera.Reset();
			}
			
			currentProtocol.MessageResetForTurn(player1.GetThrowPosition());
			
			if(!player1.IsAcrossNetwork()) {
				gameCamera.SetViewer(player1);
				gameCamera.Reset();
			}
			else {
				gameCamera.SetViewer(player2);
				gameCamera.Reset();
			}
		}
		
	}

	
	public virtual void NextTurn4() {
	
	}

	
	public virtual void SetNumOfPlayers(int players) {
		numberOfPlayers = players;
	}
	
	public virtual void SetWantsToPlayAgain(bool playAgain) {
		wantsToPlayAgain = playAgain;
	}
	
	public virtual bool GetUsePowerBar() {
		return usePowerBar;
	}
	
	/// <summary>
	/// tracerWasUsedThisGame is only ever turned on here, so turning the tracer off later does not
	/// clear it; CreateNewGame sets it again from useTracer.
	/// </summary>
	public virtual void SetUseTracer(bool use) {
		
		if(use)
			tracerWasUsedThisGame = true;
		
		useTracer = use;
	}
	
	/// <summary>
	/// The tracer counts as on only when overtime is also allowed.
	/// </summary>
	public virtual bool GetUseTracer() {
		return canOverTime && useTracer;
	}
	
	/// <summary>
	/// Always two entries, left then right; either may be null before CreateNewGame.
	/// </summary>
	public virtual Player[] GetPlayers() {
		
		return (new Array() { leftPlayer1, rightPlayer1 }).ToBuiltin(typeof(Player)) as Player[];
	}
	
	/// <summary>
	/// Left is checked first. Returns null when neither avatar holds the turn or neither exists.
	/// </summary>
	public virtual Player GetThrower() {
		
		if(leftPlayer1 != null && leftPlayer1.IsTurn())
			return leftPlayer1;
		else if(rightPlayer1 != null && rightPlayer1.IsTurn())
			return rightPlayer1;
		
		return null;
	}
	
	public virtual int GetShootingStyle() {
		return shootStyle;
	}
	public virtual void SetThrowStyle(int style) {
		shootStyle = style;
	}
	
	public virtual GameObject GetBall() {
		
		return ballObj;
	}
	
	public virtual bool IsOldSchool() {
		
		return !canOverTime;
	}
	
	/// <summary>
	/// Implements the Resets interface by restoring both avatars with 10 cups as a new game,
	/// whatever startingCups is.
	/// </summary>
	public virtual void Reset() {
		
		if(leftPlayer1 != null)
			leftPlayer1.Reset(10, true);
		
		if(rightPlayer1 != null)
			rightPlayer1.Reset(10, true);
	}
	
	/// <summary>
	/// Only human avatars have a HumanPlayer to toggle; AI avatars are skipped.
	/// </summary>
	public virtual void SetIsInputEnabled(bool use) {
		
		HumanPlayer player;
		
		if(leftPlayer1 != null && leftPlayer1.IsHuman()) {
			
			player = leftPlayer1.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
			player.SetIsInputEnabled(use);
		}
		
		if(rightPlayer1 != null && rightPlayer1.IsHuman()) {
			
			player = rightPlayer1.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
			player.SetIsInputEnabled(use);
		}
	}
	
	public virtual Player GetWinner() {
		return winner;
	}
	
	public virtual Player GetLoser() {
		return loser;
	}
	
	/// <summary>
	/// Runs each time SetGameState enables the component for Playing, and reloads the tracer
	/// preference.
	/// </summary>
	public virtual void OnEnable() {
		SetUseTracer(dataController.GetUseTracer());
	}
	
	/// <summary>
	/// Copies the ball flags and position into simpleBall and sends them, so PlayerReceive passes
	/// them to both avatars. While the ball is in flight, it also sends the full rigidbody state
	/// with timeSinceLevelLoad for UpdateBallPosition.
	/// </summary>
	public virtual void HandleSend() {
	
		simpleBall.SetIsDone(ball.IsDone());
		simpleBall.SetIsThrown(ball.IsThrown());
		simpleBall.SetWasSwatted(ball.WasSwatted());
		simpleBall.SetDidBounce(ball.DidBounce());
		simpleBall.SetPosition((ball.gameObject.transform.position));
		
		currentProtocol.MessagePlayerReceive(simpleBall.IsDone(), simpleBall.IsThrown(), simpleBall.WasSwatted(), simpleBall.DidBounce(), simpleBall.GetPosition());
		
		if(ball.IsThrown())		
			currentProtocol.MessageUpdateBallPosition(ball.transform.position, ball.transform.rotation, ball.GetComponent<Rigidbody>().velocity, ball.GetComponent<Rigidbody>().angularVelocity, Time.timeSinceLevelLoad);

		simpleBall.Clean();
	}
	
	[RPC]
	public virtual void PlayerReceive(bool isDone, bool isThrown, bool wasSwatted, bool didBounce, Vector3 position) {
		
		// Each avatar gets the same ball snapshot; a null avatar is skipped.
		if(rightPlayer1 != null)
			rightPlayer1.HandleNetworkReceive(isDone, isThrown, wasSwatted, didBounce, position);
		
		if(leftPlayer1 != null)
			leftPlayer1.HandleNetworkReceive(isDone, isThrown, wasSwatted, didBounce, position);
	}
	
	[RPC]
	public virtual void Holding(Vector3 position) {

	
		// Moves a held ball to the sent position, but never overrides a ball in flight.
		if(!ball.IsThrown())
			ball.transform.position = position;
	}
	
	[RPC]
	public virtual void UpdateBallPosition(Vector3 position, Quaternion rotation, Vector3 velocity, Vector3 angularVelocity, float time) {
	
	
		ball.SetPhysics(position, rotation, velocity, angularVelocity, time);
	}
	
	[RPC]
	public virtual void ThrowBall(string playerName, Vector3 force, Vector3 position, float time) {
		
	
		Player player = GameObject.Find(playerName).GetComponent(typeof(Player)) as Player;
		
		isProcessing = false;
		// The shot count goes up before the in-flight check; when the ball is already thrown, the
		// launch itself is skipped.
		player.IncrementNumOfShots();
		
		if(ball.IsThrown())
			return;
		
		ball.Throw(force, position, time);
	}
	
	[RPC]
	public virtual void SwatBall(Vector3 force) {
		
		// A swat applies only to a ball in flight.
		if(!ball.IsThrown())
			return;
		
		ball.Swat(force);
	}
	
	[RPC]
	public virtual void SinkCup(String throwerName, String opponentName, String cupName, bool wasFromThrow) {
	

		Player thrower = GameObject.Find(throwerName).GetComponent(typeof(Player)) as Player;
		Player opponent = GameObject.Find(opponentName).GetComponent(typeof(Player)) as Player;
		CupController cup = (GameObject.Find(cupName).GetComponentInChildren(typeof(CupController)) as CupController);
		
		isProcessing = false;
		
		// The thrower is credited first, then the cup is sunk and the opponent loses a cup. All
		// three names must match existing objects, because the Find results are used without
		// checks.
		thrower.SankCup(wasFromThrow, cup.gameObject);
		
		cup.Sink();
		opponent.LostCup();
	}
	
	/// <summary>
	/// Rebuilds the match settings that a server sent from HandleConnect as a Hashtable with the
	/// keys MenuController reads, marks it Custom, sets up the match and switches to the Playing
	/// menu.
	/// </summary>
	[RPC]
	public virtual void SetUpMatch(int cupStyle, int numberOfPlayers, int playerReracks1, int playerReracks2, int playerReracks3, int playerReracks4, int playerAIDifficulty1, int playerAIDifficulty2, int playerAIDifficulty3, int playerAIDifficulty4, bool playerIsHuman1, bool playerIsHuman2, bool playerIsHuman3, bool playerIsHuman4) {
	
		System.Collections.Hashtable myHash = null;
	
		myHash = new System.Collections.Hashtable();
	
		myHash["cupStyle"] = cupStyle;
		myHash["numberOfPlayers"] = numberOfPlayers;
		myHash["playerReracks1"] = playerReracks1;
		myHash["playerReracks2"] = playerReracks2;
		myHash["playerReracks3"] = playerReracks3;
		myHash["playerReracks4"] = playerReracks4;
		myHash["playerAIDifficulty1"] = playerAIDifficulty1;
		myHash["playerAIDifficulty2"] = playerAIDifficulty2;
		myHash["playerAIDifficulty3"] = playerAIDifficulty3;
		myHash["playerAIDifficulty4"] = playerAIDifficulty4;
		myHash["playerIsHuman1"] = playerIsHuman1;
		myHash["playerIsHuman2"] = playerIsHuman2;
		myHash["playerIsHuman3"] = playerIsHuman3;
		myHash["playerIsHuman4"] = playerIsHuman4;
		myHash["gameTypeCreated"] = "Custom";
	
		MenuController menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;
		
		menuController.SetValuesFromNetwork(myHash);
	
		menuController.SetUpMatch(false, true);
		menuController.SetMenu("Playing");
	}
	
	/// <summary>
	/// Coroutine that Update starts once per finished ball. It waits two seconds, then decides what
	/// happens next, in a skillz branch driven by PlayerPrefs or a normal branch driven by the
	/// players. Reaching the end clears didNextTurn and AttemptedAdShow; any yield break skips
	/// that, so Update starts no further turn until a new game or overtime clears the flag.
	/// </summary>
	public virtual IEnumerator NextTurn2(string throwerName, string opponentName, bool isRebuttleShot) {
		
		Player thrower = GameObject.Find(throwerName).GetComponent(typeof(Player)) as Player;
		Player opponent = GameObject.Find(opponentName).GetComponent(typeof(Player)) as Player;
		
		skillzTourneyName = PlayerPrefs.GetString("skillzTourneyName");
		
		if(PlayerPrefs.GetInt("skillz") == 1)
		{
			// cupsSunkSkillz is a running total kept in PlayerPrefs, raised here as soon as this
			// ball is found sunk, before the wait.
			int cupsSunk = PlayerPrefs.GetInt("cupsSunkSkillz");
			
			if(ball.IsSank())
			{
				cupsSunk++;
				PlayerPrefs.SetInt("cupsSunkSkillz", cupsSunk);
			}
			
			//If its skillz, get the saved game data if it exists
			
			string data = PlayerPrefs.GetString("GameData");	
			
			Debug.Log("START NEXT TURN2() - GD:"+data+"<<<");

			
			Debug.Log("hasHadRebuttle: "+thrower.HasHadRebuttle() + " | Has Shot All: "+thrower.HasShotAll() +" | Cups Sank: "+thrower.GetCupsSank()+" Cups Sank Skillz: "+PlayerPrefs.GetInt("cupsSunkSkillz"));
			
			int serverSeed = 0;
			string overtimeMarker = string.Empty;
			// Split uses the single character !, so each !!! separator leaves two empty fields.
			// For example, 5!!!A!!! splits into 5, empty, empty, A and then empty fields, which
			// puts the overtime marker at index 3. With no saved data, the seed comes from the ran
			// key and the marker stays empty.
			if(data != string.Empty){
				string[] values = data.Split("!!!"[0]);
				serverSeed = int.Parse(values[0]);
				overtimeMarker = values[3];
			}
			else
			{
				serverSeed = PlayerPrefs.GetInt("ran");
			}
			
			// The wait lets the ball settle before it is judged, and input is ignored briefly
			// afterwards.
			yield return new WaitForSeconds (2);
			
			gameController.IgnoreInput(0.5f);
			
			// The sink is reported only while the thrower still holds the turn.
			if(thrower.IsTurn())
				HandleBallSink(thrower);
			
			
			
			// While SkillzRebuttle is 1, every ball marks the thrower as shooting rebuttal shots.
			if(PlayerPrefs.GetInt("SkillzRebuttle") == 1)
			{
				Debug.Log ("Was A Rebuttle Shot");
					//After hitting all cups, send a rebuttle message
					
					currentProtocol.MessageShootRebuttleShots(throwerName);
			}
			
			
			// A rebuttal shooter must sink every ball. A sink that brings the total to
			// startingCups forces overtime, a sink that leaves it short continues the turn, and a
			// miss ends the game as a loss.
			if(thrower.IsTurn() && thrower.HasHadRebuttle() )
			{
				
				Debug.Log ("Finished Rebuttle Shot");
				
				
				if(ball.IsSank())
				{
				
				
					if(PlayerPrefs.GetInt("cupsSunkSkillz") >= startingCups) //It ain't over yet!
					{
						
						Debug.Log ("Finished Rebuttle Sucessfully. Go to Overtime");
						
						
						// overtimeMarker moves from empty to "0", then "A" to "1", then "B" to "2", and "C"
						// ends the game as a tie. Any other value falls through, is saved
						// unchanged and ends the turn.
						if(overtimeMarker == string.Empty)
						{
					
							overtimeMarker = "0";
							 webController.GoogleAnalytics("GamePlay", "Skillz - Forced Overtime 1 - " + skillzTourneyName);
							Prime31.EtceteraAndroid.showAlert("Forced Overtime!", "Impressive! You've forced the game into Overtime! 3 cups have been set up on each players side. "+PlayerPrefs.GetString("skillzOpponentName")+" will have the first shot.", "Alrighty Then!");
						}
						else if(overtimeMarker == "A")
						{
							overtimeMarker = "1";
							 webController.GoogleAnalytics("GamePlay", "Skillz - Forced Overtime 2 - " + skillzTourneyName);
							Prime31.EtceteraAndroid.showAlert("Forced Double Overtime!", "Here We Go Again! You've forced the game into Double Overtime! 3 cups have been set up on each players side. "+PlayerPrefs.GetString("skillzOpponentName")+" will have the first shot.", "Lets Do This!");
						}
						else if(overtimeMarker == "B")
						{
							overtimeMarker = "2";
							 webController.GoogleAnalytics("GamePlay", "Skillz - Forced Overtime 3 - " + skillzTourneyName);  
							Prime31.EtceteraAndroid.showAlert("Forced Triple Overtime!", "It All Comes Down To This! You've forced the game into Triple Overtime! If the winner isn't determined in Triple Overtime... the game will end in a draw! "+PlayerPrefs.GetString("skillzOpponentName")+" will have the first shot.", "Got it!");
						}
						else if(overtimeMarker == "C")
						{
							
							//End Game With Tie!
							webController.GoogleAnalytics("GamePlay", "Skillz - Ends In Tie - " + skillzTourneyName);
							// GameResult 2 marks the tie, while the loss branch below stores 0;
							// GameOver 1 and the SkillzWaiting state end play in both cases.
							PlayerPrefs.SetInt("GameResult", 2);
							PlayerPrefs.SetInt("GameOver", 1);
							
							gameController.SetGameState("SkillzWaiting");
							yield break; //Return out
						
						}
						
						// The trailing empty field keeps the data in the form serverSeed!!!overtimeMarker!!! so the
						// split above still finds overtimeMarker at index 3.
						data = serverSeed + "!!!" + overtimeMarker + "!!!" + string.Empty;
								
						//Save to Preferences
						PlayerPrefs.SetString("GameData", data);
						
						// Read back only for the log line.
						data = PlayerPrefs.GetString("GameData");
						
						Debug.Log("NEW GD: "+data);
								
						// turnOver 1 with the SkillzWaiting state hands control back once the data
						// is saved; yield break leaves didNextTurn set.
						PlayerPrefs.SetInt("turnOver", 1);
							
						gameController.SetGameState("SkillzWaiting");
						yield break; //Return out
						
					}
					else
					{
					
						// The sink counted but the total is still short, so the same player ends
						// and restarts the turn at the throw position and keeps shooting.
						Debug.Log ("Ball Sank But Not >= 10: "+PlayerPrefs.GetInt("cupsSunkSkillz")+">="+startingCups);
						
						Debug.Log ("Continue Shotting!");
						
						//CONTINUE!
							currentProtocol.MessageEndTurn(throwerName);
							currentProtocol.MessageStartTurn(throwerName); 
							currentProtocol.MessageResetForTurn(thrower.GetThrowPosition());
						
						
					}
				}
				else
				{
					
					// Any miss during the rebuttal loses the game.
					Debug.Log ("FRS: Lost The Game");
					//GameOver!
					webController.GoogleAnalytics("GamePlay", "Skillz - Lost Game - " + skillzTourneyName); 
					
					PlayerPrefs.SetInt("GameResult", 0);
					PlayerPrefs.SetInt("GameOver", 1);
					
					gameController.SetGameState("SkillzWaiting");
					yield break; //Return out
				}
			}
			else if(thrower.IsTurn() && (thrower.HasShotAll() || cupsSunk >= startingCups))
			{
			
				//We Won the Round, Now just the rebuttle Round
				
				
				//We got all the cups - now rebuttle!
				if(ball.IsSank() && PlayerPrefs.GetInt("cupsSunkSkillz") >= startingCups)
				{
					
					// Reached when the turn's shots are used up or the total has reached
					// startingCups. An alert is shown only when this ball sank and the total
					// reached startingCups, with different wording when the marker is C.
					Debug.Log("Got ALL CUPS (Next Player ReButtal) Continue to GET GameData And End Turn");
					
					webController.GoogleAnalytics("GamePlay", "Skillz - Forced Rebuttal - " + skillzTourneyName); 
					
					if(overtimeMarker == "C")
						Prime31.EtceteraAndroid.showAlert("You Rock!", " So It's All up to "+PlayerPrefs.GetString("skillzOpponentName")+" now... If they make all thier Rebuttal Shots the game will end in a draw!", "Ok");
					else
						Prime31.EtceteraAndroid.showAlert("Nailed it!", " Great Job, but you havn't won just yet... "+PlayerPrefs.GetString("skillzOpponentName")+" can still force an overtime by sinking his/her remaining cups without missing... better known as a Rebuttal.", "Ok");
				
					
				}
				
				

				// Both sides' cups are scanned so the board can be saved into GameData.
				GameObject [] lcups = GameObject.FindGameObjectsWithTag("LeftSideCup");
				GameObject [] rcups = GameObject.FindGameObjectsWithTag("RightSideCup");
				
				//Record Data
				string rerackData = PlayerPrefs.GetString("rerack");
				// The rerack strings are read from PlayerPrefs and written into GameData
				// unchanged.
				string opponentRerackData = PlayerPrefs.GetString("OPrerack");
				
				//Check left cups then right cups - DATA = C1XXXC2XXXC3XXX!!!R1XXXR2XXXR3XXX!!!RERACK
				
				string cupData = string.Empty;
				
				
				// Layout is serverSeed!!!overtimeMarker!!!rerack!!!left sunk cup names, each followed by
				// XXX!!!opponent rerack!!!right sunk cup names, each followed by XXX. Only cups
				// whose controller reports IsSank are listed.
				cupData += serverSeed + "!!!";
				
				
				
				cupData += overtimeMarker + "!!!";
			
				
				
				cupData += rerackData + "!!!";
			
				
				// i, cupCtrl and cup are shared by both loops.
				int i = 0;
				CupController cupCtrl = null;
				GameObject cup = null;

					for(i = 0; i < lcups.Length; i++) 
					{
						cup = lcups[i];
						cupCtrl = cup.GetComponentInChildren(typeof(CupController)) as CupController;
							
						if(cupCtrl.IsSank())
							cupData += cup.name + "XXX";
						
					}
			
				cupData += "!!!" + opponentRerackData + "!!!";

					for (i = 0; i < rcups.Length; i++) 
					{
						cup = rcups[i];
						cupCtrl = cup.GetComponentInChildren(typeof(CupController)) as CupController;
							
						if(cupCtrl.IsSank())
							cupData += cup.name + "XXX";
					}
				
				
				// This replaces the shorter form, holding only the seed and marker, that the
				// rebuttal branch writes.
				PlayerPrefs.SetString("GameData", cupData);
				
				Debug.Log("TURN OVER = 1 - GO BACK TO SKILLZ WAITING - GD: "+cupData);
				
				// turnOver 1 and the SkillzWaiting state end this turn once the board is saved.
				PlayerPrefs.SetInt("turnOver", 1);
				
				gameController.SetGameState("SkillzWaiting");
				
				webController.GoogleAnalytics("GamePlay", "Skillz - Turn Over - " + skillzTourneyName);
				
				
				
				
			}
			else if(thrower.IsTurn())
			{
				//Next shot of the turn
				currentProtocol.MessageEndTurn(throwerName);
				// Calling EndTurn before StartTurn restarts the same player's turn, and
				// ResetForTurn puts the ball back at the throw position and resets the camera.
				currentProtocol.MessageStartTurn(throwerName);
				currentProtocol.MessageResetForTurn(thrower.GetThrowPosition());
			}
		}
		else
		{
			
			// Normal play uses the same two-second settle and brief input block, then resets the
			// camera.
			yield return new WaitForSeconds (2);
			
			gameController.IgnoreInput(0.5f);
			
			gameCamera.Reset();
			
			// A rebuttal hand-off skips the sink report, because the ball that gave the win was
			// already handled by the call that detected it.
			if(thrower.IsTurn() && !isRebuttleShot)
				HandleBallSink(thrower);
			
			// The turn passes to the opponent, who is flagged for rebuttal. The camera switches to
			// them when they are a local human or the thrower is an AI.
			if(isRebuttleShot) {
				currentProtocol.MessageEndTurn(throwerName);
				currentProtocol.MessageStartTurn(opponentName);
				currentProtocol.MessageShootRebuttleShots(opponentName);
				
				if((opponent.IsHuman() && !opponent.IsAcrossNetwork()) || !thrower.IsHuman()) {
					gameCamera.SetViewer(opponent);
					gameCamera.Reset();
				}
				
				currentProtocol.MessageResetForTurn(opponent.GetThrowPosition());
			}
			else if(thrower.IsTurn() && thrower.HasHadRebuttle() && thrower.HasShotAll()) {
				
				// A rebuttal shooter who has used all shots wins if this ball brought the count to
				// startingCups. That leaves both players flagged as winners, which Update turns
				// into overtime. Otherwise a bonus extends the turn, or the player loses.
				if(ball.IsSank() && thrower.GetCupsSank() >= startingCups) { 
				
					currentProtocol.MessageWonTheGame(throwerName);
					yield break;
				}
				else {
					
					if(thrower.HasBonus())
						HandleBonusShot(thrower);
					else {
						currentProtocol.MessageLostTheGame(throwerName);
						currentProtocol.MessageEndTurn(throwerName);
						
						// Five seconds pass after a loss before didNextTurn is cleared at the end.
						yield return new WaitForSeconds (5);
					}
				}
			}
			else if(thrower.IsTurn() && thrower.HasShotAll()) {
				
				// An ordinary shooter who has used all shots wins on reaching startingCups, earns
				// a bonus set, or hands a fresh turn to the opponent with the thrower's shot count
				// reset.
				if(ball.IsSank() && thrower.GetCupsSank() >= startingCups) {
				
					currentProtocol.MessageWonTheGame(throwerName);
					yield break;
				}
				else {
					
					if(thrower.HasBonus())
						HandleBonusShot(thrower);
					else {
					
						
						if((opponent.IsHuman() && !opponent.IsAcrossNetwork()) || !thrower.IsHuman()) {
							gameCamera.SetViewer(opponent);
							gameCamera.Reset();
						}

						currentProtocol.MessageResetShotCount(throwerName);
						currentProtocol.MessageEndTurn(throwerName);
						currentProtocol.MessageStartTurn(opponentName);
						currentProtocol.MessageResetForTurn(opponent.GetThrowPosition());
					}
				}
			}
			else if(thrower.IsTurn()) {
			
				// Shots remain: the player wins on reaching startingCups, otherwise the same turn
				// continues.
				if(ball.IsSank() && thrower.GetCupsSank() >= startingCups) {
				
					currentProtocol.MessageWonTheGame(throwerName);
					yield break;

				}
				else {
				
						currentProtocol.MessageEndTurn(throwerName);
						currentProtocol.MessageStartTurn(throwerName);
						currentProtocol.MessageResetForTurn(thrower.GetThrowPosition());
				}
			}
		}
		
		// Reached only when no branch exited early.
		didNextTurn = false;
		
		//Reset Ad stuff
		AttemptedAdShow = false;
	}
	
	/// <summary>
	/// Gives the same player a fresh set of shots. The shot count is reset between ending and
	/// restarting the turn, then the ball returns to the throw position and a message is queued.
	/// </summary>
	public virtual void HandleBonusShot(Player thrower) {
		
			currentProtocol.MessageEndTurn(thrower.gameObject.name);
			currentProtocol.MessageResetShotCount(thrower.gameObject.name);
			currentProtocol.MessageStartTurn(thrower.gameObject.name);
			currentProtocol.MessageResetForTurn(thrower.GetThrowPosition());
			currentProtocol.MessageAddGameInfo(thrower.GetName() + " can keep throwing!", false);
			
			Debug.Log(thrower.GetName() + "Can Keep Throwing");
	}
	
	/// <summary>
	/// Each RPC wrapper below finds its target by GameObject name and forwards the call, so the
	/// name must match an existing avatar.
	/// </summary>
	[RPC]
	public virtual void LostTheGame(String target) {
		
		Player p = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		p.LostTheGame();
	}
	
	[RPC]
	public virtual void WonTheGame(String target) {
		
		Player p = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		p.WonTheGame();
	}
	
	[RPC]
	public virtual void EndTurn(String target) {
		
		Player p = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		p.EndTurn();
	}
	
	[RPC]
	public virtual void StartTurn(String target) {
		
		Player p = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		p.StartTurn();
		
		// The ball ignores the new shooter's own cups, so only the opponent's side can be hit.
		if(p.IsOnLeftSideOfTable()) {
			currentProtocol.MessageIgnoreCupsWithTag("LeftSideCup");
		}
		else {
			currentProtocol.MessageIgnoreCupsWithTag("RightSideCup");
		}
	}
	
	[RPC]
	public virtual void ShootRebuttleShots(String target) {
		
		Player p = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		p.ShootRebuttleShots();
	}
	
	[RPC]
	public virtual void ResetShotCount(String target) {
		
		Player p = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		p.ResetShotCount();
	}
	
	[RPC]
	public virtual void GotBounceTableShot(String target) {
		
		Player p = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		p.GotBounceTableShot();
	}
	
	[RPC]
	public virtual void IgnoreCupsWithTag(String target) {
		ball.IgnoreCupsWithTag(target);
	}
	
	[RPC]
	public virtual void ResetForTurn(Vector3 target) {
		
		ball.ResetForTurn(target);
		gameCamera.Reset();
	}
	
	[RPC]
	public virtual void Rerack(String target) {
		
		Player p = GameObject.Find(target).GetComponent(typeof(Player)) as Player;
		p.Rerack();
	}
	
	[RPC]
	public virtual void SetState(string state) {
		
		gameController.SetMenu(state);
	}
	
	[RPC]
	public virtual void SetWinnerAndLoser(String w, String l) {
		
		winner = GameObject.Find(w).GetComponent(typeof(Player)) as Player;
		loser = GameObject.Find(l).GetComponent(typeof(Player)) as Player;
	}
	
	public virtual void SetIsNetworkedGame(bool enabled) {
		isNetworkedGame = enabled;
	}
	
	public virtual bool IsNetworkedGame() {
		return isNetworkedGame;
	}
	
	/// <summary>
	/// Stores the name and score for the next CreatePlayer on that side. It updates an existing
	/// avatar only if that avatar is human, so AI names set by CreatePlayer stay in place.
	/// </summary>
	[RPC]
	public virtual void SetPlayerNameAndScore(String gameObjectName, String playerName, int score) {
		
		if(gameObjectName == "LeftPlayer1") {
			leftPlayer1DefaultName = playerName;
			leftPlayer1Score = score;
		}
		
		if(gameObjectName == "RightPlayer1") {
			rightPlayer1DefaultName = playerName;
			rightPlayer1Score = score;
		}
		
		GameObject playerObject = GameObject.Find(gameObjectName);
		
		if(playerObject != null) {
			Player player = playerObject.GetComponent(typeof(Player)) as Player;
			
			if(player != null && player.IsHuman()) {
				player.SetName(playerName);
				player.record.score = score;
			}
		}
	}
	
	/// <summary>
	/// Scores the game of calculateMyScore against againstMe from its record, and returns the
	/// result rounded by Convert.ToInt32, which rounds halves to even. In standard scoring the base
	/// part needs a win: a winner over AI difficulty 5 gets (1 + 20) × 1 × 5.0909009, about 106.9,
	/// and a loser gets 0 from it. The lob, throw, bounce, great and excellent parts add up for
	/// both players.
	/// </summary>
	public virtual float CalculateScore(Player calculateMyScore, Player againstMe) { // human, ai
		
		string name = calculateMyScore.GetName();
		
		currentTotalShots = calculateMyScore.record.shots;
		
		currentLobShots  = calculateMyScore.record.lobShots;
		currentThrowShots = calculateMyScore.record.throwShots;
		currentBounceShots = calculateMyScore.record.bounceShots;
		
		currentLobSuccessShots = calculateMyScore.record.lobSuccessShots;
		currentThrowSuccessShots = calculateMyScore.record.throwSuccessShots;
		currentBounceSuccessShots = calculateMyScore.record.bounceSuccessShots;
		
		currentTotalSuccessShots = currentLobSuccessShots + currentThrowSuccessShots + currentBounceSuccessShots;
		
		currentGreatShots = calculateMyScore.record.greatShots;
		currentExcellentShots = calculateMyScore.record.excellentShots;
		
		currentLobSuccessRate = Utilities.ToPercentage((int)currentLobSuccessShots, (int)currentLobShots);
		currentThrowSuccessRate = Utilities.ToPercentage((int)currentThrowSuccessShots, (int)currentThrowShots);
		currentBounceSuccessRate = Utilities.ToPercentage((int)currentBounceSuccessShots, (int)currentBounceShots);
		currentTotalSuccessRate = Utilities.ToPercentage((int)(currentLobSuccessShots + currentThrowSuccessShots + currentBounceSuccessShots), (int)currentTotalShots);
		
		currentLobMissShots = currentLobShots - currentLobSuccessShots;
		currentThrowMissShots = currentThrowShots - currentThrowSuccessShots;
		currentBounceMissShots = currentBounceShots - currentBounceSuccessShots;
		
		
		
		float winFactor = -1;
		float gamesWon = 0;
		
		if(calculateMyScore.IsWinner()) {
			winFactor = 1;
			gamesWon = 1;
		}
		
		float difficultyFactor = 0;
		AIPlayer aiPlayer;
		
		// Against a human, the factor is the opponent's saved score over this player's saved
		// score; for example, 200 over 400 gives 0.5. It is a flat 0.5 when this player's score is
		// 1 or less.
		if(!againstMe.IsHuman()) {
			
			aiPlayer = againstMe.GetComponent(typeof(AIPlayer)) as AIPlayer;
			
			difficultyFactor = aiPlayer.GetAIDifficulty() + 0.0909009f;
		}
		
		if(againstMe.IsHuman()) {
			
			float myScore = dataController.GetScore(calculateMyScore.GetName());
			float otherScore = dataController.GetScore(againstMe.GetName());
			
			if(myScore > 1)
				difficultyFactor = otherScore / myScore;
			else
				difficultyFactor = 0.5f;
		}
		
		float score = (winFactor + 20) * gamesWon * difficultyFactor;
		
		float lobScore = (currentLobSuccessShots - currentLobMissShots + (currentLobShots * 20)) * currentLobSuccessRate * 0.1f;
		float throwScore = (currentThrowSuccessShots - currentThrowMissShots + (currentThrowShots * 20)) * currentThrowSuccessRate *0.1f;
		// In the rate product, bounce shots carry five times the weight of lob and throw shots.
		float bounceScore = (currentBounceSuccessShots - currentBounceMissShots + (currentBounceShots * 20)) * currentBounceSuccessRate * 0.5f;
		float greatScore = currentGreatShots * 2;
		float excellentScore = currentExcellentShots * 10;
		
		float totalScore = 0;
		
		//STANDARD SCORING
		if(PlayerPrefs.GetInt("skillz") == 0)
		{
		
			totalScore = score +
						 lobScore +
						 throwScore +
						 bounceScore +
						 greatScore +
						 excellentScore;
		
		}
		else
		//SKILLZ SCORING
		{
			
			// Skillz scoring: 1000 for a win, plus 10 per great shot, 300 per excellent shot and
			// 100 per bounce sink, minus 10 per shot beyond 10. A win in 14 shots with 2 great
			// shots, 1 excellent shot and 1 bounce sink gives 1000 + 20 + 300 + 100 - 40 = 1380.
			float gameWonScore = gamesWon * 1000;
			
			float totalShots;
			float totalShotsDeduction;
			
			
			totalShots = currentTotalShots;
			
			if(totalShots <= 10)
				totalShotsDeduction = 0;
			else
				totalShotsDeduction = (totalShots - 10.0f) * 10.0f ;
			
			float greatShotBonus = currentGreatShots * 10;
			
			float excellentShotBonus = currentExcellentShots * 300;
			
			float bounceBonus = currentBounceSuccessShots * 100;
			
			
			totalScore = gameWonScore + greatShotBonus + excellentShotBonus + bounceBonus - totalShotsDeduction;
		}
		
		return System.Convert.ToInt32(totalScore);
	}
	
	/// <summary>
	/// Finishes a match using the local avatars' records; winner and loser must already be set by
	/// SetWinnerAndLoser. It ends both turns, records computer results, scores both players and
	/// saves every record under the player's display name.
	/// </summary>
	[RPC]
	public virtual void SetGameOver(int rightPlayer1score, int rightPlayer1gamesPlayed, int rightPlayer1gamesWon, int rightPlayer1overTimesPlayed, int rightPlayer1overTimesWon, int rightPlayer1lastComputerVS, bool rightPlayer1lastComputerWin, int rightPlayer1shots, int rightPlayer1lobShots, int rightPlayer1lobSuccessShots, int rightPlayer1throwShots, int rightPlayer1throwSuccessShots, int rightPlayer1bounceShots, int rightPlayer1bounceSuccessShots, int rightPlayer1greatShots, int rightPlayer1excellentShots, int leftPlayer1score, int leftPlayer1gamesPlayed, int leftPlayer1gamesWon, int leftPlayer1overTimesPlayed, int leftPlayer1overTimesWon, int leftPlayer1lastComputerVS, bool leftPlayer1lastComputerWin, int leftPlayer1shots, int leftPlayer1lobShots, int leftPlayer1lobSuccessShots, int leftPlayer1throwShots, int leftPlayer1throwSuccessShots, int leftPlayer1bounceShots, int leftPlayer1bounceSuccessShots, int leftPlayer1greatShots, int leftPlayer1excellentShots) {
		
		float winnerScore = 0;
		float loserScore = 0;
		float oldScore = 0;
		
		winner.EndTurn();
		loser.EndTurn();
		
		// With no braces, this skillz check governs the whole if-else below, so computer results
		// and table unlocks are skipped entirely in that mode.
		if(PlayerPrefs.GetInt("skillz") != 1)
		if(rightPlayer1.IsWinner()) {
			
			if(!leftPlayer1.IsHuman()) {
				aiPlayer = leftPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
				rightPlayer1.record.lastComputerVS = aiPlayer.GetAIDifficulty();
				rightPlayer1.record.lastComputerWin = true;
				dataController.SetIsComputerDefeated(aiPlayer.GetAIDifficulty(), true);
				
				// A human's first win over AI difficulty 8, 9 or 10 unlocks table 0, 1 or 2 and
				// records it for DidUnlockTable and GetTableUnlocked.
				if(aiPlayer.GetAIDifficulty() == 8 && rightPlayer1.IsHuman() && !dataController.GetIsTableUnlocked(0)) {
					didUnlockTable = true;
					dataController.SetIsTableUnlocked(0, true);
					tableUnlocked = 0;
				}
				
				if(aiPlayer.GetAIDifficulty() == 9 && rightPlayer1.IsHuman() && !dataController.GetIsTableUnlocked(1)) {
					didUnlockTable = true;
					dataController.SetIsTableUnlocked(1, true);
					tableUnlocked = 1;
				}
				
				if(aiPlayer.GetAIDifficulty() == 10 && rightPlayer1.IsHuman() && !dataController.GetIsTableUnlocked(2)) {
					didUnlockTable = true;
					tableUnlocked = 2;
					dataController.SetIsTableUnlocked(2, true);
				}
			}
			
			if(!rightPlayer1.IsHuman()) {
				aiPlayer = rightPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
				leftPlayer1.record.lastComputerVS = aiPlayer.GetAIDifficulty();
				leftPlayer1.record.lastComputerWin = false;
			}
			
			winner.record.Init(rightPlayer1.record);
			loser.record.Init(leftPlayer1.record);
		}
		else {
			
			if(!leftPlayer1.IsHuman()) {
				aiPlayer = leftPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
				rightPlayer1.record.lastComputerVS = aiPlayer.GetAIDifficulty();
				rightPlayer1.record.lastComputerWin = false;
			}
			
			if(!rightPlayer1.IsHuman()) {
				aiPlayer = rightPlayer1.GetComponent(typeof(AIPlayer)) as AIPlayer;
				leftPlayer1.record.lastComputerVS = aiPlayer.GetAIDifficulty();
				leftPlayer1.record.lastComputerWin = true;
				dataController.SetIsComputerDefeated(aiPlayer.GetAIDifficulty(), true);
				
				if(aiPlayer.GetAIDifficulty() == 8 && leftPlayer1.IsHuman() && !dataController.GetIsTableUnlocked(0)) {
					didUnlockTable = true;
					dataController.SetIsTableUnlocked(0, true);
					tableUnlocked = 0;
				}
				
				if(aiPlayer.GetAIDifficulty() == 9 && leftPlayer1.IsHuman() && !dataController.GetIsTableUnlocked(1)) {
					didUnlockTable = true;
					dataController.SetIsTableUnlocked(1, true);
					tableUnlocked = 1;
				}
				
				if(aiPlayer.GetAIDifficulty() == 10 && leftPlayer1.IsHuman() && !dataController.GetIsTableUnlocked(2)) {
					didUnlockTable = true;
					tableUnlocked = 2;
					dataController.SetIsTableUnlocked(2, true);
				}
			}
		}
		
		// This game's score is stored as the current score and added to the saved score from the
		// record; for example, a saved 500 plus 120 stores 620.
		winnerScore = CalculateScore(winner, loser);
		oldScore = winner.record.score;
		
		dataController.SetCurrentScore(winner.GetName(), (int)winnerScore);
		dataController.SetScore(winner.GetName(), (int)(oldScore + winnerScore));
		
		string localHumanWon = null;
		
		if(winner.IsHuman() && !winner.IsAcrossNetwork())
			localHumanWon = "true";
		
		loserScore = CalculateScore(loser, winner);
		oldScore = loser.record.score;
		
		dataController.SetCurrentScore(loser.GetName(), (int)loserScore);
		dataController.SetScore(loser.GetName(), (int)(oldScore + loserScore));
		
		if(loser.IsHuman() && !loser.IsAcrossNetwork())
			localHumanWon = "false";
		
		// Both records are saved under the players' display names, right player first.
		dataController.ReCalculateWins(rightPlayer1.GetName(), rightPlayer1.record.gamesPlayed, rightPlayer1.record.gamesWon, rightPlayer1.record.overTimesPlayed, rightPlayer1.record.overTimesWon);
		
		dataController.ReCalculateShots(rightPlayer1.GetName(), rightPlayer1.record.shots, rightPlayer1.record.greatShots, rightPlayer1.record.excellentShots, rightPlayer1.record.lobShots, rightPlayer1.record.lobSuccessShots, rightPlayer1.record.throwShots, rightPlayer1.record.throwSuccessShots, rightPlayer1.record.bounceShots, rightPlayer1.record.bounceSuccessShots);
		
		dataController.SetLastComputerVS(rightPlayer1.GetName(), rightPlayer1.record.lastComputerVS);
		dataController.SetLastComputerWin(rightPlayer1.GetName(), rightPlayer1.record.lastComputerWin);
		
		dataController.ReCalculateWins(leftPlayer1.GetName(), leftPlayer1.record.gamesPlayed, leftPlayer1.record.gamesWon, leftPlayer1.record.overTimesPlayed, leftPlayer1.record.overTimesWon);
		dataController.ReCalculateShots(leftPlayer1.GetName(), leftPlayer1.record.shots, leftPlayer1.record.greatShots, leftPlayer1.record.excellentShots, leftPlayer1.record.lobShots, leftPlayer1.record.lobSuccessShots, leftPlayer1.record.throwShots, leftPlayer1.record.throwSuccessShots, leftPlayer1.record.bounceShots, leftPlayer1.record.bounceSuccessShots);
		
		dataController.SetLastComputerVS(leftPlayer1.GetName(), leftPlayer1.record.lastComputerVS);
		dataController.SetLastComputerWin(leftPlayer1.GetName(), leftPlayer1.record.lastComputerWin);
	
		
		// Only non-skillz games move to GameOver here; the skillz flow reaches its waiting state
		// from NextTurn2.
		if(PlayerPrefs.GetInt("skillz") == 0)
		{
			Debug.Log ("Non Skillz Game Over");
			gameController.SetGameState("GameOver");
		}
		
		// Cleared so the next local CreateNewGame reloads the names from DataController.
		rightPlayer1DefaultName = String.Empty;
		leftPlayer1DefaultName = String.Empty;
		
		Debug.Log ("GAME OVER COMPLETE!");
		
		rightPlayer1.bloodAlcoholContent = 0;
		
	}
	
	/// <summary>
	/// Queues a message. An immediate message first empties the queue, unless the last message read
	/// was chat, in which case the pending messages are kept.
	/// </summary>
	[RPC]
	public virtual void AddGameInfo(String message, bool immediate) {
		
		if(messages == null) {
			messages = new Array();
			lastMessageIsChat = false;
		}
		
		if(immediate && !lastMessageIsChat) {
			messages = null;
			messages = new Array();
			lastMessageIsChat = false;
		}
		
		messages.Push(message);
	}
	
	/// <summary>
	/// Returns the oldest message and drops it from the queue, or an empty string when nothing is
	/// queued. A colon in the text marks it as chat for AddGameInfo.
	/// </summary>
	public virtual String GetNextMessage() {
		
		if(messages == null) {
			messages = new Array();
			lastMessageIsChat = false;
		}
		
		if(messages.length > 0) {
			
			string msg = messages[0] as string;
			
			messages.Shift();
			
			if(msg.Contains(":"))
				lastMessageIsChat = true;
			else
				lastMessageIsChat = false;
			
			return msg;
		}
		else {
			lastMessageIsChat = false;
			return String.Empty;
		}
	}
	
	//Handle Disconnects!
	public virtual void HandleDisconnect() {
		
		// Playing sends the disconnected message and GameOver sends the disconnect message; any
		// other state does nothing.
		if(gameState == "Playing")
			currentProtocol.MessageDisconnected();
		else if(gameState == "GameOver")
			currentProtocol.MessageDisconnect();
	}
	
	/// <summary>
	/// These Unity network callbacks forward here only while Playing.
	/// </summary>
	public virtual void OnPlayerDisconnected(NetworkPlayer player) {
		
		if(gameState == "Playing")
			HandleDisconnect();
	}
	
	public virtual void OnDisconnectedFromServer(NetworkDisconnection info) {
		
		if(gameState == "Playing")
			HandleDisconnect();
	}
	
	/// <summary>
	/// Sends this peer's server flag and creation time, so the peer's SetOpponentIsServer can
	/// compare roles.
	/// </summary>
	public virtual void HandlePeerToPeer() {
		
		Debug.Log ("HANDLING PEER TO PEER!");
		
		currentProtocol.MessageSetOpponentIsServer(isServer, timeOfServerCreation);
		
		Debug.Log ("After");
	}
	
	/// <summary>
	/// Runs once the two peers hold different roles. The server sends its right player's name and
	/// score plus the match settings read from its menus. The client sends its stored default name
	/// and score into the LeftPlayer1 slot.
	/// </summary>
	public virtual void HandleConnect() {
		
		if(isServer) {
			currentProtocol.SetIsConnected(true);
			
			MenuController menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;
			
		System.Collections.Hashtable myHash = null;
		
		myHash = menuController.RetrieveValuesFromMenus();
			
			currentProtocol.MessageSetPlayerNameAndScore("RightPlayer1", dataController.GetDefaultName("RightPlayer1"), dataController.GetScore(dataController.GetDefaultName("RightPlayer1")));
			// Every Hashtable value is converted with ToString and then parsed, so each key must
			// exist and hold integer or boolean text.
			currentProtocol.MessageSetUpMatch(int.Parse(myHash["cupStyle"].ToString()), int.Parse(myHash["numberOfPlayers"].ToString()), int.Parse(myHash["playerReracks1"].ToString()), int.Parse(myHash["playerReracks2"].ToString()), int.Parse(myHash["playerReracks3"].ToString()), int.Parse(myHash["playerReracks4"].ToString()), int.Parse(myHash["playerAIDifficulty1"].ToString()), int.Parse(myHash["playerAIDifficulty2"].ToString()), int.Parse(myHash["playerAIDifficulty3"].ToString()), int.Parse(myHash["playerAIDifficulty4"].ToString()), bool.Parse(myHash["playerIsHuman1"].ToString()), bool.Parse(myHash["playerIsHuman2"].ToString()), bool.Parse(myHash["playerIsHuman3"].ToString()), bool.Parse(myHash["playerIsHuman4"].ToString()));
		}
		else {
			currentProtocol.SetIsConnected(true);
			currentProtocol.MessageSetPlayerNameAndScore("LeftPlayer1", dataController.GetDefaultName("RightPlayer1"), dataController.GetScore(dataController.GetDefaultName("RightPlayer1")));
		}
	}
	
	/// <summary>
	/// Both connection callbacks start role negotiation.
	/// </summary>
	public virtual void OnConnectedToServer() {
		
		HandlePeerToPeer();
	}
	
	public virtual void OnPlayerConnected() {
		
		HandlePeerToPeer();
	}
	
	public virtual bool IsNetworked() {
		return isNetworkedGame;
	}
	
	public virtual void SubmitHighScore(string playerName, string email, string currentTotalShots, string currentLobSuccessShots, string currentLobShots, string currentThrowSuccessShots, string currentThrowShots, string currentBounceSuccessShots, string currentBounceShots, string currentGreatShots, string currentExcellentShots, string zipCode, string currentOvertimeWins, string currentOvertimeGames, string wonGame) {
	
	}
	
	/// <summary>
	/// Searches by GameObject name, and falls back to protocols[0] when nothing matches.
	/// </summary>
	public virtual void SetProtocol(string tname) {
		
		int i;
	
		for(i=0; i<protocols.Length; i++)
			if(protocols[i].name == tname) {
				currentProtocol = protocols[i].GetComponent(typeof(Protocol)) as Protocol;
				return;
			}
	
		currentProtocol = protocols[0].GetComponent(typeof(Protocol)) as Protocol;
	}
	
	/// <summary>
	/// An index past the end falls back to protocols[0] and writes a log line.
	/// </summary>
	public virtual void SetProtocol(int index) {
		
		if(index < protocols.Length)
			currentProtocol = protocols[index].GetComponent(typeof(Protocol)) as Protocol;
		else {
			currentProtocol = protocols[0].GetComponent(typeof(Protocol)) as Protocol;
			Debug.Log("Protocol " + index + " not found");
		}
	}
	
	public virtual Protocol GetCurrentProtocol() {
		return currentProtocol;
	}
	
	public virtual void Disconnected() {

		if(gameState == "Playing") {
			gameController.SetGameState("Disconnected");
		}
	}
	
	/// <summary>
	/// Every call restamps the time, so the stamp sent next reflects the latest role change.
	/// </summary>
	public virtual void SetIsServer(bool isServer) {
		
		timeOfServerCreation = Time.realtimeSinceStartup;
		this.isServer = isServer;
	}
	
	[RPC]
	public virtual void SetOpponentIsServer(bool opponentIsServer, float time) {

		Debug.Log ("ME:"+isServer+"/"+timeOfServerCreation+"  YOU:"+opponentIsServer+"/"+time);
		
		if((isServer && opponentIsServer) || (!isServer && !opponentIsServer)) {
			
			if(time > timeOfServerCreation) {
				SetIsServer(true);
				Debug.Log ("I'm the REAL server! Be my wench!");
				HandlePeerToPeer();
				
			}
			else if(time < timeOfServerCreation) {
				SetIsServer(false);
				Debug.Log ("OK! I'll back off! You can be the server!");
				HandlePeerToPeer();
				
			}
			else {
				timeOfServerCreation += UnityEngine.Random.Range(0, 10000);
				Debug.Log("We are both servers? Have at it!");
				HandlePeerToPeer();
			}
		}
		else {
		
			HandleConnect();
		}
	}
	
	/// <summary>
	/// Only the Table object is handled; other names are ignored.
	/// </summary>
	public virtual void ChangeTexture(string texture_object, string texture) {
		
		if(texture_object == "Table")
			SelectTable(texture);
	}
	
	/// <summary>
	/// Loads tableToLoad from Resources; if that fails, it loads the Resources path stored as the
	/// matching product's downloadLink. It copies a tableRect-sized block from the loaded texture's
	/// lower-left corner into the basement texture at tableRect. GetPixels and SetPixels need both
	/// textures to be readable, and myTable is updated even when nothing loaded.
	/// </summary>
	public virtual void SelectTable(string tableToLoad) {
		
		Texture2D currentTable = null;
		Texture2D selectedTable = null;
		
		MeshRenderer basementMeshRenderer = GameObject.Find("BasementMeshController").GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		currentTable = basementMeshRenderer.material.mainTexture as Texture2D;
		
		selectedTable = Resources.Load(tableToLoad) as Texture2D;
		
		if(selectedTable == null) {
			
			DownloadPurchaser downloadP = GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;
			Product prod = downloadP.GetProduct(tableToLoad);
			
			if(prod != null && prod.downloadLink != null)
				selectedTable = Resources.Load(prod.downloadLink) as Texture2D;
		}
		
		if(selectedTable != null && currentTable != null) {
			
			currentTable.SetPixels((int)tableRect.x, (int)tableRect.y, (int)tableRect.width, (int)tableRect.height, selectedTable.GetPixels(0, 0, (int)tableRect.width, (int)tableRect.height));
			currentTable.Apply();
		}
		
		myTable = tableToLoad;
		
		// Frees loaded textures that nothing references any more.
		Resources.UnloadUnusedAssets();
	}
	
	public virtual int getAiPlayer() {
		return currentAiPlayerShown;
	}
	
	/// <summary>
	/// Values 0 to 10 choose t plus the number and 11 chooses Intro, all under playerAI/; any other
	/// value leaves the name null, which concatenates to just playerAI/. Two 512 by 512 blocks are
	/// copied, the bottom one and then the one above, so both textures need a 512 by 1024 area.
	/// </summary>
	public virtual void SelectAiPlayer(int player) {
		
		currentAiPlayerShown = player;
		
		String tableToLoad = null;
		Texture2D currentTable = null;
		Texture2D selectedTable = null;
		
		MeshRenderer basementMeshRenderer = GameObject.Find("aiPlayerImage").GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		currentTable = basementMeshRenderer.material.mainTexture as Texture2D;

		if(player == 0)
			tableToLoad = "t0";
		else if(player == 1)
			tableToLoad = "t1";
		else if(player == 2)
			tableToLoad = "t2";
		else if(player == 3)
			tableToLoad = "t3";
		else if(player == 4)
			tableToLoad = "t4";
		else if(player == 5)
			tableToLoad = "t5";
		else if(player == 6)
			tableToLoad = "t6";	
		else if(player == 7)
			tableToLoad = "t7";	
		else if(player == 8)
			tableToLoad = "t8";	
		else if(player == 9)
			tableToLoad = "t9";	
		else if(player == 10)
			tableToLoad = "t10";	
		else if(player == 11)
			tableToLoad = "Intro";
		
		tableToLoad = "playerAI/"+tableToLoad;	
			
		selectedTable = Resources.Load(tableToLoad) as Texture2D;
		
		if(selectedTable != null && currentTable != null) {
			
			currentTable.SetPixels(0, 0, 512, 512, selectedTable.GetPixels(0,0,512,512));
			currentTable.SetPixels(0, 512, 512, 512, selectedTable.GetPixels(0,512,512,512));
			currentTable.Apply();
		}
		
		Resources.UnloadUnusedAssets();
		
	}
	
	/// <summary>
	/// Both paths go to Lobby; the flag only picks the log line and is then cleared.
	/// </summary>
	public virtual void Forfeit() {
		
		if(didIForfeit)
		{
			Debug.Log ("I forfeited");
			
			gameController.SetGameState("Lobby");
			
			didIForfeit = false;
		}
		else
		{
			Debug.Log ("Forfeited");
			
			gameController.SetGameState("Lobby");
		}
	}
	
	public virtual void SetForfeit(bool did) {
		didIForfeit = did;
	}
	
	public virtual void SetIsProcessing(bool proc) {
		isProcessing = proc;
	}
	
	public virtual bool IsProcessing() {
		return isProcessing;
	}
	
	public virtual bool IsServer() {
		return isServer;
	}

	
	/// <summary>
	/// Read after a game ends to tell whether SetGameOver unlocked a table, and GetTableUnlocked
	/// gives which one.
	/// </summary>
	public virtual bool DidUnlockTable() {
	
		return didUnlockTable;
	}
	
	public virtual int GetTableUnlocked() {
	
		return tableUnlocked;
	}

	
}
