using UnityEngine;
using System.Collections;

/// <summary>
/// One player's score and statistics for the current game, in the order Protocol.MessageSetGameOver
/// sends them.
/// </summary>
[System.Serializable]
public class Record {
	public int score;
	public int gamesPlayed;
	public int gamesWon;
	public int overTimesPlayed;
	public int overTimesWon;
	public int lastComputerVS;
	public bool lastComputerWin;
	public int shots;
	public int lobShots;
	public int lobSuccessShots;
	public int throwShots;
	public int throwSuccessShots;
	public int bounceShots;
	public int bounceSuccessShots;
	public int greatShots;
	public int excellentShots;

	/// <summary>
	/// Takes over every value of another record.
	/// </summary>
	public virtual void Init(Record other){
		score = other.score;
		gamesPlayed = other.gamesPlayed;
		gamesWon = other.gamesWon;
		overTimesPlayed = other.overTimesPlayed;
		overTimesWon = other.overTimesWon;
		lastComputerVS = other.lastComputerVS;
		lastComputerWin = other.lastComputerWin;
		shots = other.shots;
		lobShots = other.lobShots;
		lobSuccessShots = other.lobSuccessShots;
		throwShots = other.throwShots;
		throwSuccessShots = other.throwSuccessShots;
		bounceShots = other.bounceShots;
		bounceSuccessShots = other.bounceSuccessShots;
		greatShots = other.greatShots;
		excellentShots = other.excellentShots;
	}

	/// <summary>
	/// Clears every value for a new game.
	/// </summary>
	public virtual void Reset(){
		Init(new Record());
	}
}
