/*
 * Runs ads, analytics events and download waiting. Awake finds the DownloadPurchaser, MenuData,
 * MenuControl and GameControl objects by name, so they must exist when it runs; Start then reads
 * purchasable products and stores "0" as the level. ShowInt counts calls in PlayerPrefs and, once
 * the count reaches 15 outside levels 6 and 7 with the no-ads flag not 1, waits a few frames for
 * an ad, pauses the menu and shows it. WaitForDownload keeps the request in lastWWWused and yields
 * until it is done.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

using UnityEngine.Advertisements;

using UnityEngine.Analytics;

[System.Serializable]
public class WebController : MonoBehaviour
{
	
	/// <summary>
	/// Public so the last request handed to WaitForDownload can be read after the coroutine ends.
	/// </summary>
	public WWW lastWWWused;
	private float bannerCheckDelay = 60;
	private float bannerCheckTimer;
	private int adCounter;


	
	
	private MenuData menuData;
	private MenuController menuController;
	private GameController gameController;
	
	private bool checkedTheBanner = false;
	
	private bool requested = false;
	
	private string googleUrl;
	
	private bool adsOn = true;
	
	private DownloadPurchaser downloadPurchaser;
	
	private StoreController storeController;
	
	private Store store;
	
	private UnityScript.Lang.Array purchasableTables;
	
	
	public virtual void Awake()
	{
		
		downloadPurchaser = GameObject.Find("DownloadPurchaser").GetComponent(typeof(DownloadPurchaser)) as DownloadPurchaser;
		
		menuData = GameObject.Find("MenuData").GetComponent(typeof(MenuData)) as MenuData;
		menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;
		gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;

	}
	
	public virtual void Start()
	{
		
		purchasableTables = downloadPurchaser.GetBuyableProducts();

		
		
		// ShowInt compares this stored value as a string, so it begins as "0" each run.
		PlayerPrefs.SetString( "skillzLevel", "0");
	
		
	}
	
	
	public virtual void OnGUI()
	{
		// The ad setting is checked only once, after bannerCheckTimer reaches bannerCheckDelay.
		if (bannerCheckTimer >= bannerCheckDelay && !checkedTheBanner)
		{
			checkedTheBanner = true;
			
			checkBanner();
		}
	}
	
	
	public virtual void Update()
	{
	}
	
	public virtual void checkBanner()
	{
		// PlayerPrefs.GetInt gives 0 for a missing key, so ads count as on unless the flag was set
		// to exactly 1.
		if (PlayerPrefs.GetInt ("noadsbeerpongfree") != 1)
		{
			Debug.Log("Active Ads");
			adsOn = true;
	
		}
		else
		{
			Debug.Log("Inactive Ads");
			adsOn = false;
		}		
	}

	
public virtual IEnumerator ShowInt()
	{
	    		// Stays null when ads are unsupported; Show then gets null options.
	    		ShowOptions options = null;
		if(PlayerPrefs.GetInt ("noadsbeerpongfree") != 1)
			{
		if (Advertisement.isSupported) {
        Advertisement.Initialize ("YOUR_GAME_ID", false);
        
		 options = new ShowOptions();
		 // The show result is not passed on to HandleShowResult.
		 options.resultCallback = (ShowResult result) => {
		     	HandleShowResult();
		 	};
        }
        
        
        	// The count is kept in PlayerPrefs, so it carries across sessions and rises on levels
        	// 6 and 7 too.
        	adCounter = PlayerPrefs.GetInt("adCounter");
		adCounter++;
		PlayerPrefs.SetInt("adCounter", adCounter);
		
        	if(PlayerPrefs.GetString("skillzLevel") != "7" && PlayerPrefs.GetString("skillzLevel") != "6")
        	{
        		int waitLimit = 25;
        	
        	
        		
        		
			// A count of 14 only logs; 15 tries an ad. It resets to 0 only when an ad shows, so a
			// failed try retries on the next call with 16.
			if(adCounter >= 15)
			{
        			// Each of the at most 25 checks waits a frame for the ad to get ready.
        			while((!Advertisement.isInitialized || !Advertisement.IsReady()) && waitLimit > 0)
				{
					Debug.Log(Advertisement.IsReady() + " | " + Advertisement.isInitialized + " | Wait: " + waitLimit);
        				waitLimit--;
					yield return null;
				}
				if(Advertisement.IsReady())
				{
					Debug.Log("Display Ad");
					GoogleAnalytics("Navigation","Display Advert Video");
					PlayerPrefs.SetInt("adCounter", 0);
			
					gameController.IgnoreInput(.75f);
					menuController.SetMenu("Paused");
					Advertisement.Show(options);
				}
				else
				{
					GoogleAnalytics("Navigation","Failed Display Advert Video");
					Debug.Log("Ad Not Ready In Time... Try Next Turn");
				}
			}
			else
			{
				Debug.Log("AdCounter: " + adCounter);
			}
		
			
			}
		}
    
        
        
        // The coroutine ends here; it only waits while the ad gets ready.
        yield break;

	}
	
	
	public virtual void HandleShowResult()
	{
	}
	public virtual void ReqInt()
	{
	}
	
	
	/// <summary>
	/// Sends a custom event named with the "Android - " prefix and the category as "Type";
	/// ("Navigation", "Display Advert Video") sends "Android - Display Advert Video" with
	/// Type=Navigation.
	/// </summary>
	public virtual void GoogleAnalytics(string category, string eventName)
	{
		
		Dictionary<string, object> TheDimensionValues = new Dictionary<string, object>{{ "Type", category}};

		
		
		Analytics.CustomEvent("Android - " + eventName, TheDimensionValues);
	
		
	}
	
	public virtual IEnumerator WaitForDownload(WWW download)
	{
   		lastWWWused = download;
   		// Yielding a WWW resumes the coroutine after the download finishes; callers must start it
   		// with StartCoroutine.
   		yield return download;
	}
	
}
