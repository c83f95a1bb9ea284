/*
 * Shows a loading screen for waitTime seconds and then loads levelToLoad. OnGUI picks the largest
 * of five square sizes, from 240 to 768, that fits the screen. It centres the background for that
 * size and draws a progress bar whose fill follows Time.timeSinceLevelLoad divided by waitTime.
 * Update starts the LoadLevel coroutine once, and the coroutine waits waitTime before loading. The
 * texture arrays and progressBar are indexed by that size index, from 0 to 4.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class LoadLevelWithScreen : MonoBehaviour {
	public bool loadsHorizontally = true;
	
	public Texture2D[] loadingScreen;
	public Texture2D[] loadingEmpty;
	public Texture2D[] loadingFull;
	/// <summary>
	/// Bar rectangles for each size index, in the coordinates of the centred group. For example,
	/// index 1 places a 320x50 bar 270 pixels down the 320 square.
	/// </summary>
	public Rect[] progressBar = new Rect[] {new Rect(0,200,240,40),new Rect(0,270,320,50),new Rect(0,340,400,60),new Rect(0,530,600, 70),new Rect(0,680,768,80)};
	
	public string levelToLoad = "Next Level";
	public float waitTime;
   public GUISkin guiSkin;
	
	/// <summary>
	/// Starts at 1 and keeps its previous value when the screen is under 240 in either dimension,
	/// since no branch then matches.
	/// </summary>
	private int resolutionIndex = 1;
	
	private bool loaded = false;
	private AsyncOperation async;
	private float progress;
	
	public void Awake() {
		loaded = false;
	}
	
	public void OnGUI() {
   	// A size is picked only if both width and height reach it. For example, 1024x600 gives index 3
   	// and the 600 square.
   	if (Screen.width >= 768 && Screen.height >= 768) resolutionIndex = 4;
      else if (Screen.width >= 600 && Screen.height >= 600) resolutionIndex = 3;
      else if (Screen.width >= 400 && Screen.height >= 400) resolutionIndex = 2;
      else if (Screen.width >= 320 && Screen.height >= 320) resolutionIndex = 1;
      else if (Screen.width >= 240 && Screen.height >= 240) resolutionIndex = 0;

      int gSize = 0;
		if (resolutionIndex == 4) {
			gSize = 768;
	        // The centring offset uses integer division, so a 1024-wide screen gives a left offset
	        // of 128 for the 768 group.
	        GUI.BeginGroup(new Rect((Screen.width - 768) / 2, (Screen.height - 768) / 2, 768, 768));
		}
		else if (resolutionIndex == 3) {
	        gSize = 600;
			GUI.BeginGroup(new Rect((Screen.width - 600) / 2, (Screen.height - 600) / 2, 600, 600));
		}
		else if (resolutionIndex == 2) {
			gSize = 400;
	        GUI.BeginGroup(new Rect((Screen.width - 400) / 2, (Screen.height - 400) / 2, 400, 400));
		}
		else if (resolutionIndex == 1) {
			gSize = 320;
	        GUI.BeginGroup(new Rect((Screen.width - 320) / 2, (Screen.height - 320) / 2, 320, 320));
		}
		else if (resolutionIndex == 0) {
			gSize = 240;
	        GUI.BeginGroup(new Rect((Screen.width - 240) / 2, (Screen.height - 240) / 2, 240, 240));
		}
		
        GUI.DrawTexture(new Rect(0,0,gSize,gSize),loadingScreen[resolutionIndex]);
        
        float totalScale = 1;
        float loadingScale = 1;
        
		if (loadsHorizontally) {
			// Fill fraction, e.g. waitTime 4 and one second since the load gives a quarter-width bar.
			totalScale = Time.timeSinceLevelLoad/waitTime;
	        GUI.Box(new Rect(progressBar[resolutionIndex].x, progressBar[resolutionIndex].y, progressBar[resolutionIndex].width, progressBar[resolutionIndex].height), loadingEmpty[resolutionIndex], guiSkin.box);
	        // This nested group clips the full-bar texture to the scaled width, uncovering it from
	        // the left over the empty bar.
	        GUI.BeginGroup(new Rect(progressBar[resolutionIndex].x, progressBar[resolutionIndex].y, progressBar[resolutionIndex].width * totalScale, progressBar[resolutionIndex].height));
	        GUI.Box(new Rect(0,0,progressBar[resolutionIndex].width, progressBar[resolutionIndex].height), loadingFull[resolutionIndex], guiSkin.box);
	        GUI.EndGroup();
		}
		else {
			// The vertical bar shrinks instead. The empty texture is clipped to 1 minus elapsed
			// over waitTime of the height, so one second of a four-second wait leaves 0.75, and
			// more of the full texture shows beneath.
			loadingScale = 1 - Time.timeSinceLevelLoad/waitTime;
	        GUI.Box(new Rect(progressBar[resolutionIndex].x, progressBar[resolutionIndex].y, progressBar[resolutionIndex].width, progressBar[resolutionIndex].height), loadingFull[resolutionIndex], guiSkin.box);
	        GUI.BeginGroup(new Rect(progressBar[resolutionIndex].x, progressBar[resolutionIndex].y, progressBar[resolutionIndex].width, progressBar[resolutionIndex].height * loadingScale));
	        GUI.Box(new Rect(0,0,progressBar[resolutionIndex].width, progressBar[resolutionIndex].height), loadingEmpty[resolutionIndex], guiSkin.box);
	        GUI.EndGroup();
		}
        
        GUI.EndGroup();
	}
	
	public void Update() {
		// LoadLevel sets loaded on its first step, which runs inside StartCoroutine, so the
		// coroutine is started only once.
		if (!loaded) StartCoroutine(LoadLevel());
	}
	
	public IEnumerator LoadLevel() {
		loaded = true;
		yield return new WaitForSeconds(waitTime);		
		Application.LoadLevel(levelToLoad);
	}
}
