// Stand-in for the tournament service's bridge (on "SkillzObject"). The service is a game's server
// and is not rebuilt; the bridge talks to the game only through PlayerPrefs flags, and each frame
// this plays its part: a match request enters tournament mode and starts a match, an ended turn comes
// back as the opponent's turn in which it took no cups (so a rebuttal left to it is missed and the
// match is the human's win), a result or an abort leaves tournament mode.
using UnityEngine;

public class SkillzBridge : MonoBehaviour
{
	internal const string TourneyName = "Practice Cup", OpponentName = "Rival", OpponentAvatar = "http://avatars.example/rival.png";

	/// <summary>The service's replay request: only a test asks for it.</summary>
	internal static void AskReplay() { PlayerPrefs.SetInt("skillzReview", 1); }

	void Update()
	{
		if (PlayerPrefs.GetInt("StartSkillz") == 1)
		{
			PlayerPrefs.SetInt("StartSkillz", 0);
			PlayerPrefs.SetInt("skillz", 1);
			PlayerPrefs.SetString("skillzTourneyName", TourneyName);
			PlayerPrefs.SetString("skillzOpponentName", OpponentName);
			PlayerPrefs.SetString("skillzOpponentAvatar", OpponentAvatar);
			PlayerPrefs.SetInt("skillzStartPlayingGame", 1);
		}
		if (PlayerPrefs.GetInt("turnOver") == 1)
		{
			PlayerPrefs.SetInt("turnOver", 0);
			if (OpponentInRebuttal(PlayerPrefs.GetString("GameData")))
			{
				End("Tournament match over, result 1");
			}
			else
			{
				PlayerPrefs.SetString("GameData", FromOpponent(PlayerPrefs.GetString("GameData")));
				PlayerPrefs.SetInt("skillzContinueGame", 1);
			}
		}
		if (PlayerPrefs.GetInt("GameOver") == 1 || PlayerPrefs.GetInt("AbortSkillzGame") == 1)
		{
			End(PlayerPrefs.GetInt("GameOver") == 1 ? "Tournament match over, result " + PlayerPrefs.GetInt("GameResult") : "Tournament match aborted");
		}
	}

	static void End(string line)
	{
		Debug.Log(line);
		PlayerPrefs.SetInt("GameOver", 0);
		PlayerPrefs.SetInt("AbortSkillzGame", 0);
		PlayerPrefs.SetInt("skillzExit", 1);
	}

	/// <summary>True when every one of the opponent's ten cups is in the saved data's sunk list (field 9).</summary>
	static bool OpponentInRebuttal(string data)
	{
		string[] f = data.Split('!');
		return f.Length >= 16 && f[9].Split("XXX", System.StringSplitOptions.RemoveEmptyEntries).Length >= 10;
	}

	/// <summary>
	/// The saved data (seed!!!overtime!!!rerack!!!sunk cups!!!opponent rerack!!!opponent's sunk cups,
	/// fields 0, 3, 6, 9, 12, 15 split on '!') as the opponent's device sends it back: the two sides'
	/// rerack and sunk-cup fields swapped, the cup names without their side. An overtime marker alone
	/// (seed!!!0, 1 or 2!!!) comes back as the round the opponent's device sets up: its letter, three
	/// cups a side (seven sunk on each).
	/// </summary>
	static string FromOpponent(string data)
	{
		string[] f = data.Split('!');
		if (f.Length < 16)
		{
			string seven = "Cup0XXXCup1XXXCup2XXXCup3XXXCup4XXXCup5XXXCup6XXX";
			return f[0] + "!!!" + "ABC"[int.Parse(f[3])] + "!!!3!!!" + seven + "!!!3!!!" + seven;
		}
		string rerack = f[6], cups = f[9];
		f[6] = f[12];
		f[9] = f[15].Replace("Right", "").Replace("Left", "");
		f[12] = rerack;
		f[15] = cups.Replace("Right", "").Replace("Left", "");
		return string.Join("!", f);
	}
}
