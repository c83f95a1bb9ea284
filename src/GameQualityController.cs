using System;

using UnityEngine;

/**
This script will control the graphic quality of the game
and send that information to the consumers
**/

[System.Serializable]
[AddComponentMenu("Scripts/Graphics/GameQualityManager")]
public class GameQualityController : MonoBehaviour
{
	public GameObject[] thingsThatChangeQuality;//manages graphics qualities

	private int quality;

	// Use this for initialization

	public virtual void  Awake()
	{
		// Defaults to 3, the highest level, until a saved preference replaces it.
		quality = 3;//this is HIGHEST
		//if they've set it before, use that preference
		if (PlayerPrefs.HasKey("Quality")) {
			quality = PlayerPrefs.GetInt("Quality");
		}
	}

	public virtual void  Start()
	{
		// Runs in Start so that the receivers finish their own Awake before the quality is
		// applied.
		SetQualities(quality);
	}

	public virtual void  SetQualities(int q)
	{
		foreach (GameObject ob in thingsThatChangeQuality) {
			(ob.GetComponent(typeof(ReceiveQualityStates)) as ReceiveQualityStates).SetQuality(q);
		}
	}

	public virtual int GetQuality()
	{
		return quality;
	}
}
