/*
 * Declares the contracts that scripts use to talk to each other. Protocol is the networking
 * interface for a match: its Message methods carry each game event to the other side, and its
 * remaining calls handle connection and server setup. Four single-method interfaces let components
 * receive game-state changes, quality levels, resets and input toggling.
 */
using UnityEngine;
/// <summary>
/// Every Message method takes only strings, numbers, flags, vectors or a rotation, never object
/// references.
/// </summary>
public interface Protocol
{
    string GetName();
    void MessageCreateOverTimeGame(string w, string l);
    void MessagePlayerReceive(bool isDone, bool isThrown, bool wasSwatted, bool didBounce, UnityEngine.Vector3 position);
    /// <summary>
    /// Carries the ball's position, rotation, both velocities and a float time in one call.
    /// </summary>
    void MessageUpdateBallPosition(UnityEngine.Vector3 position, UnityEngine.Quaternion rotation, UnityEngine.Vector3 velocity, UnityEngine.Vector3 angularVelocity, float time);
    void MessageHolding(UnityEngine.Vector3 position);
    void MessageThrowBall(string playerName, UnityEngine.Vector3 force, UnityEngine.Vector3 position, float time);
    void MessageSwatBall(UnityEngine.Vector3 force);
    void MessageSinkCup(string throwerName, string opponentName, string cupName, bool wasFromThrow);
    /// <summary>
    /// After the cup style and player count come fixed slots for four players: four rerack counts,
    /// four AI difficulties and four human flags, each in player order 1 to 4.
    /// </summary>
    void MessageSetUpMatch(int cupStyle, int numberOfPlayers, int playerReracks1, int playerReracks2, int playerReracks3, int playerReracks4, int playerAIDifficulty1, int playerAIDifficulty2, int playerAIDifficulty3, int playerAIDifficulty4, bool playerIsHuman1, bool playerIsHuman2, bool playerIsHuman3, bool playerIsHuman4);
    void MessageLostTheGame(string target);
    void MessageWonTheGame(string target);
    void MessageEndTurn(string target);
    void MessageStartTurn(string target);
    void MessageShootRebuttleShots(string target);
    void MessageResetShotCount(string target);
    void MessageGotBounceTableShot(string target);
    void MessageIgnoreCupsWithTag(string target);
    void MessageResetForTurn(Vector3 target);
    void MessageRerack(string target);
    void MessageSetState(string state);
    void MessageSetWinnerAndLoser(string w, string l);
    void MessageAddGameInfo(string message, bool immediate);
    void MessageSetPlayerNameAndScore(string gameObjectName, string playerName, int score);
    /// <summary>
    /// Takes 32 values: 16 for the right-side player 1, then the same 16 for the left-side player
    /// 1. Within each side, shot counts come in pairs (total, then success) for lob, throw and
    /// bounce, so callers and implementers must keep this exact order.
    /// </summary>
    void MessageSetGameOver(
        int rightPlayer1score, 
        int rightPlayer1gamesPlayed, 
        int rightPlayer1gamesWon, 
        int rightPlayer1overTimesPlayed, 
        int rightPlayer1overTimesWon, 
        int rightPlayer1lastComputerVS, 
        bool rightPlayer1lastComputerWin, 
        int rightPlayer1shots, 
        int rightPlayer1lobShots, 
        int rightPlayer1lobSuccessShots, 
        int rightPlayer1throwShots, 
        int rightPlayer1throwSuccessShots, 
        int rightPlayer1bounceShots, 
        int rightPlayer1bounceSuccessShots, 
        int rightPlayer1greatShots, 
        int rightPlayer1excellentShots, 
        int leftPlayer1score, 
        int leftPlayer1gamesPlayed, 
        int leftPlayer1gamesWon, 
        int leftPlayer1overTimesPlayed, 
        int leftPlayer1overTimesWon, 
        int leftPlayer1lastComputerVS, 
        bool leftPlayer1lastComputerWin, 
        int leftPlayer1shots, 
        int leftPlayer1lobShots, 
        int leftPlayer1lobSuccessShots, 
        int leftPlayer1throwShots, 
        int leftPlayer1throwSuccessShots, 
        int leftPlayer1bounceShots, 
        int leftPlayer1bounceSuccessShots, 
        int leftPlayer1greatShots,
        int leftPlayer1excellentShots);
    void MessageForfeit();
    void MessageDisconnect();
    void MessageDisconnected();
    void MessageSetOpponentIsServer(bool isServer, float time);
    /// <summary>
    /// object is a C# keyword, hence the @ prefix on the parameter name.
    /// </summary>
    void MessageChangeTexture(string @object, string texture);

    /// <summary>
    /// The methods from here on manage the connection, server creation and the lobby rather than
    /// game events.
    /// </summary>
    string GetFriendlyName();
    void SetIsConnected(bool connected);
    void CreateServer(string name, string password);
    string GetCreateServerError();
    bool IsConnected();
    void JoinLobby();
}
/// <summary>
/// Receives the new state name and the previous one together.
/// </summary>
public interface ReceiveGameStates
{
    void SetGameState(string currentState, string lastState);
}
public interface ReceiveQualityStates
{
    void SetQuality(int state);
}
public interface Resets
{
    void Reset();
}
public interface UsesInput
{
    void SetIsInputEnabled(bool use) ;
}
