/*
 * Drives the camera on a table map. Reset places the camera at the human viewer's viewing spot and
 * blends left or right drunk and idle animations by blood alcohol. LateUpdate applies fog from the
 * viewer's blood alcohol, shows a top-down view while cups can be removed, and follows the thrown
 * ball during the viewer's turn. MoveCamera picks the follow style from the single-player or
 * multiplayer mode field. SetGameState sets the culling mask and starts, stops or pauses the menu
 * animations, calling Reset when play begins.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/*
 * This script is attached to the camera on each map that follows
 * behind the ball when it is being thrown.
 */
[Serializable]
public class CameraController : MonoBehaviour, ReceiveGameStates, Resets {
	/// <summary>
	/// While null, fog updates, the cup-removal view and ball following are all skipped.
	/// </summary>
	public Player viewer;
	public float distance = 10.0f;
    public float height = 5.0f;
    public bool useFog;
    public float rotationDamping = 3.0f;
    public float heightDamping = 2.0f;
	
	/// <summary>
	/// Fed ball samples by MoveCameraNewWay and cleared by Reset.
	/// </summary>
	private Predictor predictor;
	private Transform target;
	private GameObject ballObj;
	private GameObject ballObj2;
	private BallController ball;
	
	private float originalFOV;
	
	private bool wasReset;
	/// <summary>
	/// The blood alcohol value from the previous Reset; a change forces the animations to be
	/// blended again.
	/// </summary>
	private float lastBAC;
	private bool didPlayIdle;
	
	/// <summary>
	/// Keeps the cup-removal view for 2 s after removal stops being allowed.
	/// </summary>
	private float viewTimer;
	
	private string gameState;
	GameController gameController;
	private GameRules gameRules;
	
	private bool useDebug = false;
	
	/// <summary>
	/// Mode 0 keeps the camera still, 1 follows directly and 2 follows a predicted position; any
	/// other value does nothing.
	/// </summary>
	public int singlePlayerCameraMode = 0;
	public int multiPlayerCameraMode = 0;
	
	public List<Vector4> history;
	public List<Vector4> current;
	
	public virtual void MoveCamera()
	{
		bool isSinglePlayer = !gameRules.IsNetworkedGame();
		if(isSinglePlayer)
		{
			if(singlePlayerCameraMode == 0)
				DontMove();
			else if(singlePlayerCameraMode == 1)
				MoveCameraOldWay();
			else if(singlePlayerCameraMode == 2)
				MoveCameraNewWay();
		}
		else if(!isSinglePlayer)
		{
			if(multiPlayerCameraMode == 0)
				DontMove();
			else if(multiPlayerCameraMode == 1)
				MoveCameraOldWay();
			else if(multiPlayerCameraMode == 2)
				MoveCameraNewWay();
		}
	}
	
	/// <summary>
	/// The ball controller comes from ballObj, and Start takes the follow target from ballObj2.
	/// </summary>
	public virtual void Awake ()
	{
		predictor = new Predictor();
		gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
		gameRules = GameObject.Find("GameRules").GetComponent("GameRules") as GameRules;
		ballObj = GameObject.Find("Ball");
		ballObj2 = GameObject.Find("Ball");
		
		ball = ballObj.GetComponent(typeof(BallController)) as BallController;
	}
	
	public virtual void Start () {
		target = ballObj2.transform;
		// Fog is black and starts at zero density until blood alcohol raises it.
		RenderSettings.fog = useFog;
		RenderSettings.fogColor = Color.black;
		RenderSettings.fogDensity = 0;
		viewTimer = 0;
	}
	
	public virtual void SetViewer(Player player)
	{
		viewer = player;
	}
	
	public virtual void Reset()
	{
		float bloodAlcoholContent = 0.0f;
		wasReset = true;
		didPlayIdle = false;
		predictor.Reset();
		if(viewer != null)
		{
			// Blood alcohol is read from the object named "RightPlayer1", not from viewer. When
			// the "skillz" preference is 1, a stored value overwrites that player's level.
			Player player = GameObject.Find("RightPlayer1").GetComponent(typeof(Player)) as Player;
			bloodAlcoholContent = player.GetBloodAlcoholContent();
			if(PlayerPrefs.GetInt("skillz") == 1)
			{
				player.bloodAlcoholContent = PlayerPrefs.GetFloat("skillzBloodAlcoholContent");
				Debug.Log("B:"+bloodAlcoholContent+" | SKILLZBAC:"+(PlayerPrefs.GetFloat("skillzBloodAlcoholContent")));
				bloodAlcoholContent = PlayerPrefs.GetFloat("skillzBloodAlcoholContent");
			}
			Debug.Log("B:"+bloodAlcoholContent);
		
		}
		if(viewer != null)
		{
			// The camera is repositioned only in the Playing and GameOver states.
			if(gameState == "Playing"
			|| gameState == "GameOver")
			{
				StopAllCoroutines();
				if(GetComponent<Animation>().IsPlaying("Menus"))
					GetComponent<Animation>().Stop();
				if(viewer.IsHuman())
				{
					HumanPlayer human = viewer.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
					transform.position = human.GetViewingPosition();
					transform.rotation = Quaternion.identity;
					transform.Rotate(human.GetViewingRotation());
				}
				// First stops the other side's animations so only one side's pair is blended.
				if(viewer.IsOnLeftSideOfTable())
				{
					if(GetComponent<Animation>().IsPlaying("RightDrunk")
					|| GetComponent<Animation>().IsPlaying("RightIdle"))
						GetComponent<Animation>().Stop();
					if(!GetComponent<Animation>().IsPlaying("LeftDrunk")
					|| !GetComponent<Animation>().IsPlaying("LeftIdle")
					|| bloodAlcoholContent != lastBAC
					|| bloodAlcoholContent < 0.01f)
					{
						// The weights are BAC*2 for drunk and 1-BAC*2 for idle, with a zero fade
						// length. For example, 0.2 gives 0.4 drunk and 0.6 idle.
						GetComponent<Animation>().Blend("LeftDrunk", bloodAlcoholContent*2, 0);
						GetComponent<Animation>().Blend("LeftIdle", 1-bloodAlcoholContent*2, 0);
					}
				}
				else
				{
					if(GetComponent<Animation>().IsPlaying("LeftDrunk")
					|| GetComponent<Animation>().IsPlaying("LeftIdle"))
						GetComponent<Animation>().Stop();
					if(!GetComponent<Animation>().IsPlaying("RightDrunk")
					|| !GetComponent<Animation>().IsPlaying("RightIdle")
					|| bloodAlcoholContent != lastBAC
					|| bloodAlcoholContent < 0.01f)
					{
						GetComponent<Animation>().Blend("RightDrunk", bloodAlcoholContent*2, 0);
						GetComponent<Animation>().Blend("RightIdle", 1-bloodAlcoholContent*2, 0);
					}
				}
				
				// Fog density is a tenth of blood alcohol, so 0.2 gives 0.02.
				RenderSettings.fogDensity = bloodAlcoholContent * 0.1f;
			}
		}
		lastBAC = bloodAlcoholContent;
	}
	
	public virtual void LateUpdate() {
		float bloodAlcoholContent = 0;
		if(viewer != null)
		{
			bloodAlcoholContent = viewer.GetBloodAlcoholContent();
			// Unlike Reset, this reads the viewer's own blood alcohol every frame.
			RenderSettings.fogDensity = bloodAlcoholContent * 0.1f;
		}
		if(viewer != null
		&& (viewer.CanRemoveOpponentCup() || viewTimer > 0.01f))
		{
			// While removal is allowed the timer is held at 2; afterwards it counts down, and the
			// top-down view stays until it drops to 0.01.
			if(viewer.CanRemoveOpponentCup())
				viewTimer = 2;
			else
				viewTimer -= Time.deltaTime;
			if(viewer.IsHuman())
			{
				HumanPlayer human = viewer.GetComponent(typeof(HumanPlayer)) as HumanPlayer;
				transform.position = human.GetViewingCupRemovalPosition();
				// Pitches the camera 90 degrees to look straight down at the cups.
				transform.rotation = Quaternion.Euler(90,0,0);
			}
		}
		
		// Follows only a thrown ball, on the viewer's turn, during Playing; it stops any camera
		// animation first.
		if(viewer != null
		&& ball.IsThrown()
		&& viewer.IsTurn()
		&& gameController.GetGameState() == "Playing"){
			GetComponent<Animation>().Stop();
			wasReset = false;
			MoveCamera();
		}
	}
	
	public virtual void DontMove()
	{
		
	}
	
	public virtual void MoveCameraNewWay()
	{
		// Each sample stores the ball position in xyz and the level time in w.
		predictor.AddVector4(new Vector4(target.position.x, target.position.y, target.position.z, Time.timeSinceLevelLoad));
		if(predictor.CanPredict())
		{
			// Aims at where the predictor places the ball half a second earlier.
			Vector3 approximate = predictor.PredictAt(Time.timeSinceLevelLoad - 0.5f);
		
				float wantedRotationAngle = target.eulerAngles.y;
				
				float currentRotationAngle = transform.eulerAngles.y;
				
				{
					// Damp the rotation around the y-axis
					currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, currentRotationAngle, rotationDamping * Time.deltaTime);
					
					Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
					
					// Set the position of the camera on the x-z plane to:
					// distance meters behind the target
					Vector3 transPos = approximate - (currentRotation * Vector3.forward * distance);
					// Lifts the goal 4 units above the predicted point, on top of sitting distance
					// units behind it along the camera's yaw.
					transPos.y += 4;
					// Always look at the target
					Vector3 dir = target.transform.position - transform.position;
					var rotation = Quaternion.LookRotation(dir);
					// Position and rotation ease toward their goals by a Time.deltaTime fraction
					// each frame. The final LookAt still snaps the view to the ball.
					transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime);
					transform.position = Vector3.Lerp(transform.position, transPos, Time.deltaTime);
					transform.LookAt(target);
				}
		}
	}
	
	public virtual void MoveCameraOldWay()
	{
		// Repeats the same follow conditions that LateUpdate checks.
		if(ball.IsThrown() &&
		viewer.IsTurn() &&
		gameController.GetGameState() == "Playing"){
			GetComponent<Animation>().Stop();
			wasReset = false;
			// Calculate the current rotation angle
			float wantedRotationAngle = target.eulerAngles.y;
			// The goal height is the ball height plus height; for example, a ball at 1 with height
			// 5 gives 6.
			float wantedHeight = target.position.y + height;
			
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			
			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, currentRotationAngle, rotationDamping * Time.deltaTime);
			
			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			
			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
			
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			Vector3 transPos = target.position - (currentRotation * Vector3.forward * distance);
			
			// Set the height of the camera
			transPos.y = currentHeight;
			
			// Unlike the predicted mode, the position is set directly and only the height is
			// eased.
			transform.position = transPos;
			// Always look at the target
			transform.LookAt(target);
		}
	}
	
	public virtual Player GetViewer()
	{
		return viewer;
	}
	
	/// <summary>
	/// After the delay, restarts the menu animation only if it is not already playing.
	/// </summary>
	public virtual IEnumerator PlayMenuAnimation(float wait)
	{
		yield return new WaitForSeconds(wait);
		if(!GetComponent<Animation>().IsPlaying("Menus"))
		{
			GetComponent<Animation>().Stop();
			GetComponent<Animation>().Play("Menus");
		}
	}
	
	public virtual void SetGameState(string currentState, string lastState)
	{
		gameState = currentState;
		Camera camera = gameObject.GetComponent(typeof(Camera)) as Camera;
		if(gameState == "Lobby" ||
		   gameState == "OnlineScores" ||
		   gameState == "Startup" ||
		   gameState == "Profile" ||
		   gameState == "MyStats")
		{
			// A mask of 0 renders nothing on these screens; SelectTable renders only layer 12, and
			// other states render every layer except 12.
			camera.cullingMask = 0;
		}
		else if(gameState == "SelectTable")
		{
			camera.cullingMask = 1 << 12;
		}
		else
		{
			camera.cullingMask = ~(1 << 12);
		}
		// On any state change while the table-selection animation runs, that animation stops and
		// the menu animation is queued.
		if(GetComponent<Animation>().IsPlaying("SelectTable"))
		{
			GetComponent<Animation>().Stop();
			StartCoroutine(PlayMenuAnimation(0));
		}
		if(gameState == "Playing"){
			// Stopping coroutines keeps a queued menu animation from restarting once play begins.
			StopAllCoroutines();
			if(GetComponent<Animation>().IsPlaying("Menus"))
				GetComponent<Animation>().Stop();
			Reset();
		}
		else if(gameState == "StatsSelection")
		{
				// A speed of 1 resumes the menu animation; OnlineScores sets it to 0 to freeze it.
				GetComponent<Animation>()["Menus"].speed = 1;
		}
		else if(gameState == "OnlineScores")
		{
				GetComponent<Animation>()["Menus"].speed = 0;
		}
		else if(gameState == "SelectTable")
		{
			GetComponent<Animation>().Play("SelectTable");
		}
		else if(gameState == "Splash")
		{
			RenderSettings.fogDensity = 0;
			StartCoroutine(PlayMenuAnimation(0));
			wasReset = false;
		}
		else if(gameState == "Lobby"
		|| gameState == "Online"
		|| gameState == "Nearby"
		|| gameState == "PassNPlay")
		{
			// Coming from Splash, the menu animation is already running, so it is not restarted.
			if(lastState != "Splash")
			{
				RenderSettings.fogDensity = 0;
				StartCoroutine(PlayMenuAnimation(0));
				wasReset = false;
			}
		}
	}
}
