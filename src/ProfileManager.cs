/*
 * Keeps player profiles in PlayerPrefs: the active name under "profileName", a list of every name
 * under "Names", and each name's zip code and email under keys made of the name plus a suffix.
 * Awake reads the active name once, so the getters without arguments use the name active at
 * startup, not one set later through SetName. CreateRecord writes all four entries for a new
 * profile.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[System.Serializable]
public class ProfileManager : MonoBehaviour
{
    
	private string nameInUse;
	private string profileName;
	
    public virtual void Awake()
	{
        profileName = PlayerPrefs.GetString("profileName");
		nameInUse  = GetName();
	} 

    /// <summary>
    /// Both the active-name and zip/email keys come from key, so a name used twice overwrites that
    /// profile's earlier values.
    /// </summary>
    public virtual void CreateRecord(string key, string zipCode, string email)
	{
        SetName(key);
        EnterName(key);
        SetZipCode(key, zipCode);
        SetEmail(key, email);
    }
	
	public virtual void SetName(string key)
	{
        PlayerPrefs.SetString("profileName", key);
    }
	
	public virtual void SetZipCode(string key, string zipCode)
	{
        PlayerPrefs.SetString(key + " Zip Code", zipCode);
    }
	
	public virtual void SetEmail(string key, string email)
	{
        PlayerPrefs.SetString(key + " Email", email);
    }
	
	public virtual string GetName()
	{
		return profileName;
	}
	
    public virtual string GetZipCode()
	{
        return GetZipCode(nameInUse);
    }
	
	public virtual string GetZipCode(string name)
	{
		// A missing key gives an empty string rather than PlayerPrefs' default.
		if(!PlayerPrefs.HasKey(name + " Zip Code"))
		{
			return string.Empty;
		}
		else
		{
			return PlayerPrefs.GetString(name + " Zip Code");
		}
	}

    public virtual string GetEmail()
	{
        return GetEmail(nameInUse);
    }
	
	public virtual string GetEmail(string name)
	{
		if(!PlayerPrefs.HasKey(name + " Email"))
		{
			return string.Empty;
		}
		else
		{
			return PlayerPrefs.GetString(name + " Email");
		}
	}
	
	public virtual void EnterName(string key)
	{
        // With no stored list this already holds the key, so the duplicate check below finds it
        // and nothing is appended twice.
        string currentNames = key + ",";

        if(PlayerPrefs.HasKey("Names"))
		{
            currentNames = PlayerPrefs.GetString("Names");
        }

        // The leading comma lets the first entry match too; e.g. list "ann,bob," and key "bo"
        // searches ",ann,bob," for ",bo,", finds nothing and stores "ann,bob,bo,".
        if(("," + currentNames).IndexOf("," + key + ",") < 0) 
		{
            currentNames = currentNames + key + ",";
        }

        PlayerPrefs.SetString("Names", currentNames);
    }

    public virtual string[] GetNameList()
	{
        if(PlayerPrefs.HasKey("Names"))
		{
            string currentNames = PlayerPrefs.GetString("Names");
            // Every entry ends with a comma, so "ann,bob," splits into "ann", "bob" and an empty
            // last item, which the loop skips.
            string[] splitNames = Regex.Split(currentNames, ",");
            List<string> names = new List<string>();
            for(int i = 0; i < splitNames.Length-1; i++)
			{
                names.Add(splitNames[i]);
            }
            names.Sort();
            return names.ToArray();
        }
		else
		{
            // Returns null, not an empty array, when no name was ever entered.
            return null;
        }
    }
}
