/*
 * Sets Time.timeScale from the game state. The splash screen runs at 2, a paused non-networked
 * game runs at 0, and play runs at the stored run speed. Awake loads the run speed from
 * PlayerPrefs under "Game Speed", and SetRunSpeed saves it there without changing timeScale.
 */
using UnityEngine;

[System.Serializable]
public class GameSpeedController : MonoBehaviour, ReceiveGameStates {
  private float splashSpeed = 2;
  private float speed = 2;

  public void Awake() {
    SetGameSpeed(splashSpeed);
    if (PlayerPrefs.HasKey("Game Speed")) speed = PlayerPrefs.GetFloat("Game Speed");
  }

  public float GetGameSpeed() {
    return speed;
  }

  public void SetRunSpeed(float sp) {
    speed = sp;
    PlayerPrefs.SetFloat("Game Speed", speed);
  }

  public void SetGameSpeed(float sp) {
    Time.timeScale = sp;
  }

  public void SetGameState(string currentState, string lastState) {
    if (currentState == "Splash") SetGameSpeed(splashSpeed);
    else if (currentState == "Paused") {
      GameRules rules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
      // A networked game is not frozen while paused; timeScale stays as it was.
      if (!rules.IsNetworked()) SetGameSpeed(0);
    }
    else if (currentState == "Playing") SetGameSpeed(speed);
  }

}
