/*
 * Static helpers: a safe percentage, destroying a GameObject found by name, player messages for
 * NetworkConnectionError codes, left-click hit testing, sound playback that tolerates null, and a
 * readable Hashtable dump for logs.
 */
using UnityEngine;

using System.Collections;

using System;

[System.Serializable]
public class Utilities
{
	public static float ToPercentage(int success, int total)
	{
		// Converting to float first avoids integer division; 3 of 4 gives 75, where int division
		// would give 0.
		float s = success;
		float t = total;
		float percent = 0;
		// A total of 0 returns 0 instead of dividing by zero.
		if(total != 0)
		{
			percent = (s/t)*100;
		}
		return percent;
	}

	public static bool DestroyIfExists(string destroyMe)
	{
		// GameObject.Find returns only active objects, so an inactive one is not destroyed and
		// false comes back.
		GameObject go = GameObject.Find(destroyMe);
		if(go != null)
		{
			GameObject.Destroy(go);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public static string TranslateError(NetworkConnectionError networkError)
	{
		if(networkError == NetworkConnectionError.NoError)
		{
			return "Prepare to play!";
		}
		else if(networkError == NetworkConnectionError.InvalidPassword)
		{
			return "Password Is Invalid.";
		}
		else if(networkError == NetworkConnectionError.ConnectionFailed)
		{
			return "Connection Failed. Try opening port 9933 on your router, or enable NAT, or disable SPI!";
		}
		else if(networkError == NetworkConnectionError.TooManyConnectedPlayers)
		{
			return "Server is full! Try another server!";
		}
		
		// Any other code falls through to this generic message.
		return "Error connecting!";
	}
	
	public static bool DidClickArea(Rect r) {
		// Input.mousePosition is in screen space with the origin at bottom-left, so r must use
		// that space, not top-left GUI coordinates.
		if(Input.GetMouseButtonDown(0)&& r.Contains(Input.mousePosition))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public static void PlaySound(AudioSource sound)
	{
		if(sound != null)
		{
			sound.Play();
		}
	}
	
	public static string HashtableToString(Hashtable ht)
	{
		string str = "null!";
		
		if(ht != null)
		{
			str = "{";
			foreach(object k in ht.Keys)
			{
				if(ht[k]!=null)
				{
					str = str + "" + k + "=" + ht[k] + ", ";
				}
				else
				{
					str = str + "" + k + "=null" + ", ";
				}
			}
			// Drops the trailing ", "; an empty table leaves "{" of length 1, giving "{}". A table
			// with a=1 and b=null gives "{a=1, b=null}".
			if(str.Length > 1)
			{
				str = str.Substring(0, str.Length-2);
			}
			str = str + "}";
		}
		else
		{
			str = "null";
		}

		return str;
	}
}
