// Stand-in for the tournament service's bridge (on "SkillzObject"). The service is a game's server
// and is not rebuilt; the bridge talks to the game only through PlayerPrefs flags.
using UnityEngine;

public class SkillzBridge : MonoBehaviour
{
}
