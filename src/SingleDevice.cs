/*
 * Implements Protocol for a game on one device by forwarding each Message call directly to
 * GameRules instead of sending it to another machine. Awake must run before any message arrives,
 * because it finds the objects named "GameRules" and "GameControl" and caches their components,
 * and every Message method uses gameRules. The connection and server members give fixed answers:
 * IsConnected returns true, UsesMoreThanOneDevice returns false, and the disconnect, forfeit,
 * create-server and join-lobby calls do nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SingleDevice : MonoBehaviour, Protocol
{
	private string myName;
	private GameRules gameRules;
	private GameController gameController;
	/// <summary>
	/// GameObject.Find returns null when no object has that name, so a scene without "GameRules" or
	/// "GameControl" makes the GetComponent call here throw.
	/// </summary>
	public virtual void  Awake()
	{
		// The name is read once, so renaming the GameObject after Awake does not change what
		// GetName returns.
		myName = gameObject.name;
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
	}

	public virtual string GetName()
	{
		return myName;
	}

	public virtual void  Start()
	{
	}

//START MESSAGE

	public virtual void  MessageCreateOverTimeGame(String w, String l)
	{
		gameRules.CreateOverTimeGame(w, l);
	}

	public virtual void  MessagePlayerReceive(bool isDone, bool isThrown, bool wasSwatted, bool didBounce, Vector3 position)
	{
		gameRules.PlayerReceive(isDone, isThrown, wasSwatted, didBounce, position);
	}

	public virtual void  MessageUpdateBallPosition(Vector3 position, Quaternion rotation, Vector3 velocity, Vector3 angularVelocity, float time)
	{
		gameRules.UpdateBallPosition(position, rotation, velocity, angularVelocity, time);
	}

	public virtual void  MessageHolding(Vector3 position)
	{
		gameRules.Holding(position);
	}

	public virtual void  MessageThrowBall(String playerName, Vector3 force, Vector3 position, float time)
	{
		gameRules.ThrowBall(playerName, force, position, time);
	}

	public virtual void  MessageSwatBall(Vector3 force)
	{
		gameRules.SwatBall(force);
	}

	public virtual void  MessageSinkCup(String throwerName, String opponentName, String cupName, bool wasFromThrow)
	{
		gameRules.SinkCup(throwerName, opponentName, cupName, wasFromThrow);
	}

	/// <summary>
	/// The fourteen settings go to GameRules.SetUpMatch in the same order they arrive: cup style,
	/// player count, then reracks, AI difficulty and human flags for players one to four.
	/// </summary>
	public virtual void  MessageSetUpMatch(int cupStyle, int numberOfPlayers, int playerReracks1, int playerReracks2, int playerReracks3, int playerReracks4, int playerAIDifficulty1, int playerAIDifficulty2, int playerAIDifficulty3, int playerAIDifficulty4, bool playerIsHuman1, bool playerIsHuman2, bool playerIsHuman3, bool playerIsHuman4)
	{
		Debug.Log("SENDINGSingle!");
		gameRules.SetUpMatch(cupStyle, numberOfPlayers, playerReracks1, playerReracks2, playerReracks3, playerReracks4, playerAIDifficulty1, playerAIDifficulty2, playerAIDifficulty3, playerAIDifficulty4, playerIsHuman1, playerIsHuman2, playerIsHuman3, playerIsHuman4);
	}

	public virtual void  MessageLostTheGame(String target)
	{
		gameRules.LostTheGame(target);
	}

	public virtual void  MessageWonTheGame(String target)
	{
		gameRules.WonTheGame(target);
	}

	public virtual void  MessageEndTurn(String target)
	{
		gameRules.EndTurn(target);
	}

	public virtual void  MessageStartTurn(String target)
	{
		gameRules.StartTurn(target);
	}

	public virtual void  MessageShootRebuttleShots(String target)
	{
		gameRules.ShootRebuttleShots(target);
	}

	public virtual void  MessageResetShotCount(String target)
	{
		gameRules.ResetShotCount(target);
	}

	public virtual void  MessageGotBounceTableShot(String target)
	{
		gameRules.GotBounceTableShot(target);
	}

	public virtual void  MessageIgnoreCupsWithTag(String target)
	{
		gameRules.IgnoreCupsWithTag(target);
	}

	/// <summary>
	/// Unlike the other target messages, this one carries a Vector3 position rather than a name.
	/// </summary>
	public virtual void  MessageResetForTurn(Vector3 target)
	{
		gameRules.ResetForTurn(target);
	}

	public virtual void  MessageRerack(String target)
	{
		gameRules.Rerack(target);
	}

	public virtual void  MessageSetState(String state)
	{
		gameRules.SetState(state);
	}
	public virtual void  MessageSetWinnerAndLoser(String w, String l)
	{
		gameRules.SetWinnerAndLoser(w, l);
	}

	/// <summary>
	/// While the state is "Playing", info is shown only for a game that is not networked. In any
	/// other state it is always shown. For example, a networked game in "Playing" drops the
	/// message.
	/// </summary>
	public virtual void  MessageAddGameInfo(String message, bool immediate)
	{
		if(gameController.GetGameState() == "Playing" && !gameRules.IsNetworked()) {
			gameRules.AddGameInfo(message, immediate);
		} else if(gameController.GetGameState() != "Playing") {
			gameRules.AddGameInfo(message, immediate);
		}
	}

	/// <summary>
	/// The @ prefix lets the C# keyword object serve as a parameter name.
	/// </summary>
	public virtual void  MessageChangeTexture(String @object, String texture)
	{
		gameRules.ChangeTexture(@object, texture);
	}

	public virtual void  MessageSetPlayerNameAndScore(String gameObjectName, String playerName, int score)
	{
		gameRules.SetPlayerNameAndScore(gameObjectName, playerName, score);
	}

	/// <summary>
	/// Sixteen stats for the right player are followed by the same sixteen for the left player, and
	/// all are passed on in that order.
	/// </summary>
	public virtual void  MessageSetGameOver(int rightPlayer1score, int rightPlayer1gamesPlayed, int rightPlayer1gamesWon, int rightPlayer1overTimesPlayed, int rightPlayer1overTimesWon, int rightPlayer1lastComputerVS, bool rightPlayer1lastComputerWin, int rightPlayer1shots, int rightPlayer1lobShots, int rightPlayer1lobSuccessShots, int rightPlayer1throwShots, int rightPlayer1throwSuccessShots, int rightPlayer1bounceShots, int rightPlayer1bounceSuccessShots, int rightPlayer1greatShots, int rightPlayer1excellentShots, int leftPlayer1score, int leftPlayer1gamesPlayed, int leftPlayer1gamesWon, int leftPlayer1overTimesPlayed, int leftPlayer1overTimesWon, int leftPlayer1lastComputerVS, bool leftPlayer1lastComputerWin, int leftPlayer1shots, int leftPlayer1lobShots, int leftPlayer1lobSuccessShots, int leftPlayer1throwShots, int leftPlayer1throwSuccessShots, int leftPlayer1bounceShots, int leftPlayer1bounceSuccessShots, int leftPlayer1greatShots, int leftPlayer1excellentShots)
	{
		gameRules.SetGameOver(rightPlayer1score, rightPlayer1gamesPlayed, rightPlayer1gamesWon, rightPlayer1overTimesPlayed, rightPlayer1overTimesWon, rightPlayer1lastComputerVS, rightPlayer1lastComputerWin, rightPlayer1shots, rightPlayer1lobShots, rightPlayer1lobSuccessShots, rightPlayer1throwShots, rightPlayer1throwSuccessShots, rightPlayer1bounceShots, rightPlayer1bounceSuccessShots, rightPlayer1greatShots, rightPlayer1excellentShots, leftPlayer1score, leftPlayer1gamesPlayed, leftPlayer1gamesWon, leftPlayer1overTimesPlayed, leftPlayer1overTimesWon, leftPlayer1lastComputerVS, leftPlayer1lastComputerWin, leftPlayer1shots, leftPlayer1lobShots, leftPlayer1lobSuccessShots, leftPlayer1throwShots, leftPlayer1throwSuccessShots, leftPlayer1bounceShots, leftPlayer1bounceSuccessShots, leftPlayer1greatShots, leftPlayer1excellentShots);
	}

	/// <summary>
	/// The isServer argument is not used. GameRules is always told the opponent is not the server,
	/// and only time is passed through.
	/// </summary>
	public virtual void  MessageSetOpponentIsServer(bool isServer, float time)
	{
		gameRules.SetOpponentIsServer(false, time);
		Debug.Log("hello?");
	}

	/// <summary>
	/// Reports that play happens on this one device.
	/// </summary>
	public virtual bool UsesMoreThanOneDevice()
	{
		return false;
	}

	public virtual void  MessageDisconnected()
	{
	}

	public virtual void  MessageForfeit()
	{
	}

	public virtual void  MessageDisconnect()
	{
	}

	public virtual void SetIsConnected(bool connected)
	{
	}

	/// <summary>
	/// There is no link that could drop, so this always reports connected.
	/// </summary>
	public virtual bool IsConnected()
	{
		return true;
	}

	public virtual string GetFriendlyName()
	{
		return "Direct Calls To GameRules";
	}

	/// <summary>
	/// Creating a server has no meaning here, so the name and password are ignored.
	/// </summary>
	public virtual void CreateServer(string name, string password)
	{
		//I'm a client like the rest
	}

	public virtual void JoinLobby()
	{
		//I'm a client like the rest
	}

	/// <summary>
	/// No server is ever created, so no error text is produced.
	/// </summary>
	public virtual string GetCreateServerError() {
		return "";
	}

}
