/*
 * Tracks the current and previous game state as strings, sends each change to every object in
 * objectsReceiveGameStates, and gates input with a countdown. SetGameState starts a 0.75-second
 * input block, and Update counts it down. Once the countdown falls below 0.01, Update re-enables
 * input once on every object in objectsThatUseInput. SetSceneForSplash hides the ball tracer arcs,
 * removes the player objects and resets the ball, then calls Reset on every object in
 * objectsThatReset. Each listed GameObject needs the matching component, since every cast result
 * is used without a null check.
 */
using UnityEngine;
using System;

[Serializable]
public class GameController : MonoBehaviour {
   [NonSerialized]
   [HideInInspector]
   public static bool isOnKongregate = false;
   [NonSerialized]
   private static String productName = "BeerPongClassic";
   
   public String version = "XX.XX.XX";

   private bool autoUpload;

   /// <summary>
   /// Seconds left before input comes back; any value below 0.01 counts as enabled.
   /// </summary>
   private float ignoreInput;

   private String gameState;
   private String lastGameState;

   private MenuController menuController;

   public GameObject[] objectsThatUseInput;
   public GameObject[] objectsReceiveGameStates;
   public GameObject[] objectsThatReset;

   /// <summary>
   /// Stops Update from re-enabling input on every frame after the countdown has run out; it is
   /// cleared while the countdown is still running.
   /// </summary>
   private bool didSetInput = false;

   private String profileName;
   private String profileEmail;
   private String profileZipCode;

   private BallController ballControl;

   public void Awake() {
      isOnKongregate = false;
      // Appends the version with its dots removed, so "1.2.3" would add "123" to the name.
      productName += version.Replace(".", String.Empty); 
      
      // absoluteURL is checked for null first, so the Contains call cannot throw.
      if (Application.absoluteURL != null && Application.absoluteURL.Contains("kongregate.com")) isOnKongregate = true;

      didSetInput = false;
      ignoreInput = 0.25f;

      menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;

      autoUpload = true;

      // Seeding "Splash" makes the "Startup" change below report Splash as the previous state to
      // every receiver.
      lastGameState = "Splash";
      SetGameState("Startup");
   }

   public void Start() {
      SetSceneForSplash();
   }

   public void Update() {
      // Switches the component off in any state but "Playing", and SetGameState switches it back
      // on. The rest of this frame still runs.
      if (gameState != "Playing") enabled = false;

      // Example: after IgnoreInput(0.75f) at 60 fps the countdown drops about 0.0167 per frame, so
      // input returns after roughly 45 frames.
      if (ignoreInput < 0.01f && didSetInput == false) {
         SetIsInputEnabled(true);
         didSetInput = true;
      }
      else if (ignoreInput >= 0.01f) {
          	ignoreInput -= Time.deltaTime;
          	didSetInput = false;
      }
   }

   public void SetGameState(String state) {
      IgnoreInput(0.75f);

      // Only these four states are kept as the previous state, so states such as "Startup" or menu
      // states never become lastGameState.
      if (gameState == "Splash" || gameState == "Playing" || gameState == "Paused" || gameState == "GameOver")
         lastGameState = gameState;

      // The splash scene is rebuilt only when the state before this change was not already the
      // splash.
      if (state == "Splash" && lastGameState != "Splash") SetSceneForSplash();
      else if (state == "Playing") enabled = true;

      gameState = state;

      ReceiveGameStates receiver;

      // Each receiver gets the new state together with the remembered previous one.
      foreach (GameObject ob in objectsReceiveGameStates) {
         receiver = ob.GetComponent(typeof(ReceiveGameStates)) as ReceiveGameStates;
         receiver.SetGameState(gameState, lastGameState);
      }

      Debug.Log("Set Game State to : " + state);
  }

  public String GetGameState() {
      return gameState;
   }

   public String GetLastGameState() {
      return lastGameState;
   }

   public void IgnoreInput(float time) {
      SetIsInputEnabled(false);
      ignoreInput = time;
   }

   public bool IsInputEnabled() {
      // Uses the same 0.01 threshold as Update, so this reads true as soon as the countdown ends,
      // even before Update has called SetIsInputEnabled(true).
      return ignoreInput < 0.01f;
   }

   public void SetSceneForSplash() {
      GameObject[] leftCups = GameObject.FindGameObjectsWithTag("LeftSideCup");
      GameObject[] rightCups = GameObject.FindGameObjectsWithTag("RightSideCup");
      GameObject ball = GameObject.Find("Ball");

      ResetForCamera resetCam;

      LineRenderer upArc = GameObject.Find("BallTracer-UpArc").GetComponent(typeof(LineRenderer)) as LineRenderer;
      LineRenderer downArc = GameObject.Find("BallTracer-DownArc").GetComponent(typeof(LineRenderer)) as LineRenderer;

      upArc.enabled = false;
      downArc.enabled = false;

      // Replaces each cup entry in the local array with the object found at the path "<cup
      // name>/Beer".
      for (int cup = 0; cup < leftCups.Length; cup++) {
         leftCups[cup] = GameObject.Find(leftCups[cup].name + "/Beer");
         resetCam = leftCups[cup].GetComponent(typeof(ResetForCamera)) as ResetForCamera;
      }

      for (int cup = 0; cup < rightCups.Length; cup++) {
         rightCups[cup] = GameObject.Find(rightCups[cup].name + "/Beer");
         resetCam = rightCups[cup].GetComponent(typeof(ResetForCamera)) as ResetForCamera;
      }

      Utilities.DestroyIfExists("RightPlayer1");
      Utilities.DestroyIfExists("LeftPlayer1");

      // The ball's rigidbody is put to sleep before BallController.Reset runs.
      ball.GetComponent<Rigidbody>().Sleep();
      ballControl = ball.GetComponent(typeof(BallController)) as BallController;
      
      ballControl.GetRenderer().material.shader = Shader.Find("Diffuse");

      ballControl.Reset();

      resetCam = ball.GetComponent(typeof(ResetForCamera)) as ResetForCamera;
      resetCam.Reset();

      // The general reset pass runs last, after the ball has been reset.
      Reset();

   }

   public void Reset() {
      Resets resetScript;
      foreach (GameObject resetOb in objectsThatReset) {
         resetScript = resetOb.GetComponent(typeof(Resets)) as Resets;
         resetScript.Reset();
      }

   }

   public void SetIsInputEnabled(bool use) {
      UsesInput touchInput;

		// Passes the flag to the UsesInput component of every listed object. An entry without that
		// component throws.
		foreach (GameObject ob in objectsThatUseInput) {
			touchInput = ob.GetComponent(typeof(UsesInput)) as UsesInput;
	 		touchInput.SetIsInputEnabled(use);
		}

   }

   public void SetMenu(String state) {
      menuController.SetMenu(state);
   }

   public static String GetProductName() {
      return productName;
   }
}
