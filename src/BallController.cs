/*
 * Tracks one thrown ball from launch to outcome. Throw places the ball, applies force and turns
 * gravity on. Collision and trigger callbacks then count bounces, play sounds and detect a sink
 * into a cup. Update marks the ball done when it hits the bounce limit, sits still for more than 3
 * s, or lives past 15 s, and the getters expose the result. Reset puts the ball back at the pose
 * captured in Awake, with gravity off and the component disabled until the next Throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
[System.Serializable]
public class BallController : MonoBehaviour, Resets
{
	private int maxCurrent = 3;
	private List<Vector4> history;
	private List<Vector4> current;
	private int recordSwitch;
	private int maxRecordSwitch;
	private float predictions = 15;
	private float early = -20;
	private float late = 25;
	/// <summary>
	/// Holds the time stamp passed to Throw. SetPhysics applies a full physics state only for later
	/// time stamps.
	/// </summary>
	private float lastUpdateTime;
	
	public AudioSource bounceOffTable;
	public AudioSource bounceOffCup;
	public AudioSource sinkInCup;
	
	public AudioSource greatShot;
	
	
	private Vector3 resetPosition;
	private Vector3 renderPosition;
	private Vector3 realPosition;
	
	/// <summary>
	/// Table and floor bounces share this limit; with the default 3, any mix of three such hits
	/// ends the ball.
	/// </summary>
	public int maxBounces = 3;
	private int ballBounceCount;
	
	/// <summary>
	/// A Beer trigger whose parent has this tag is not counted as a sink.
	/// </summary>
	private string ignoreTag;
	private GameObject lastCupSank;
	
	private bool isDone;
	/// <summary>
	/// Builds up while the ball is nearly motionless or resting against a Cup; above 3 s the ball
	/// is done.
	/// </summary>
	private float secondsStuck;
	private float secondsAlive;
	
	private bool collided;
	
	private bool swappedTurns;
	private int tableBounces;
	private int otherBounces;
	
	private bool touchedCup;
	private bool isThrown;
	private bool sank;
	
	private bool isLob;
	private bool isThrow;
	
	private Vector3 originalVelocity;
	private Vector3 originalAngularVelocity;
	private Quaternion originalRotation;
	
	private DontGoThroughThings dontGoThroughThings;
	
	private bool wasSwatted;
	
	private Vector3 lastPosition;
	
	/// <summary>
	/// Captures the start pose and the initial rigidbody velocities that Reset restores. It needs a
	/// DontGoThroughThings component and scene objects named "GameRules" and "GameControl".
	/// </summary>
	public virtual void Awake()
	{
		wasSwatted = false;
		renderPosition = transform.forward;
		swappedTurns = false;
		collided = false;
		dontGoThroughThings = GetComponent(typeof(DontGoThroughThings)) as DontGoThroughThings;
		resetPosition = transform.position;
		originalRotation = transform.rotation;
		originalVelocity = GetComponent<Rigidbody>().velocity;
		originalAngularVelocity = GetComponent<Rigidbody>().angularVelocity;
		current = new List<Vector4>();
		history = new List<Vector4>();
		
		ballBounceCount = 2;
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		gameController = GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
	}
	
	public virtual void Start()
	{
		// The ball stays invisible until other code enables its renderer.
		GetRenderer().enabled = false;
	}
	
	
	/// <summary>
	/// Moves the ball after Reset, so the given position replaces resetPosition for this turn only.
	/// </summary>
	public virtual void ResetForTurn(Vector3 pos)
	{
		Reset();
		transform.position = pos;
	}

	public virtual void OnGUI()
	{
	}
	
	public virtual void Reset()
	{
		
		wasSwatted = false;
		swappedTurns = false;
		isLob = false;
		isThrow = false;
		sank = false;
		isThrown = false;
		tableBounces = 0;
		otherBounces = 0;
		touchedCup = false;
		collided = false;
		isDone = false;
		transform.position = resetPosition;
		transform.rotation = originalRotation;
		GetComponent<Rigidbody>().velocity = originalVelocity;
		GetComponent<Rigidbody>().angularVelocity = originalAngularVelocity;
		GetComponent<Rigidbody>().WakeUp();
		GetComponent<Rigidbody>().velocity = originalVelocity;
		GetComponent<Rigidbody>().angularVelocity = originalAngularVelocity;
		// With gravity off the ball hangs in place until Throw turns gravity back on.
		GetComponent<Rigidbody>().useGravity = false;
		
		secondsStuck = 0;
		secondsAlive = 0;
		// Disabling the component stops Update until Throw sets enabled again.
		enabled = false;
		
		dontGoThroughThings.enabled = false;
		
		current.Clear();
		history.Clear();
	}
	
	public virtual void OnCollisionStay(Collision hit)
	{
		if(hit.gameObject.name == "Cup")
			secondsStuck += Time.deltaTime;
	}
	
	/// <summary>
	/// Counts a sink when the ball enters an object named "Beer" that is not under an ignored tag.
	/// This happens at most once per throw and only for a cup not already sunk. The Beer object
	/// must carry a CupController.
	/// </summary>
	public virtual void OnTriggerEnter(Collider hit)
	{
		CupController cupCtl = null;
		if(hit.gameObject.name == ("Beer")
		&& hit.gameObject.transform.parent.tag != ignoreTag)
		{
			cupCtl = hit.gameObject.GetComponent(typeof(CupController)) as CupController;
			if(!sank && !cupCtl.IsSank())
			{
				// The extra sound plays only when no Cup collision was recorded earlier on this
				// throw.
				if(!touchedCup)
					Utilities.PlaySound(greatShot);
				Utilities.PlaySound(sinkInCup);
				sank = true;
				isDone = true;
				
				lastCupSank = hit.gameObject;
				// Damps the ball so it drops into the cup: x and z are scaled by 0.15 and y is set
				// to 0.15. For example, (2, -5, 4) becomes (0.3, 0.15, 0.6).
				GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x * 0.15f, 0.15f, GetComponent<Rigidbody>().velocity.z * 0.15f);
				StartCoroutine(SetProcessing());
			}
		}
	}
	
	/// <summary>
	/// Waits 2 s after a sink before telling GameRules to process the shot.
	/// </summary>
	public virtual IEnumerator SetProcessing()
	{
		yield return new WaitForSeconds(2f);
		gameRules.SetIsProcessing(true);
	}
	
	private GameRules gameRules;
	private GameController gameController;
	/// <summary>
	/// Table and floor hits add to separate counters, a Cup hit only marks touchedCup, and other
	/// non-Beer hits just play a sound. Table-type sounds are muted in the Splash and Startup
	/// states. The bounce-limit check runs even after a sink.
	/// </summary>
	public virtual void OnCollisionEnter(Collision hit)
	{
		if(hit.gameObject.name == ("Table") && !sank)
		{
			if(gameController.GetGameState() != "Splash" && gameController.GetGameState() != "Startup")
				Utilities.PlaySound(bounceOffTable);
			tableBounces++;
		}
		else if(hit.gameObject.name == ("Cup") && !sank)
		{
			Utilities.PlaySound(bounceOffCup);
			touchedCup = true;
		}
		else if(hit.gameObject.name == ("Floor") && !sank)
		{
			if(gameController.GetGameState() != "Splash" && gameController.GetGameState() != "Startup")
				Utilities.PlaySound(bounceOffTable);
			otherBounces++;
		}
		else if(hit.gameObject.name != ("Beer") && !sank)
		{
			if(gameController.GetGameState() != "Splash" && gameController.GetGameState() != "Startup")
				Utilities.PlaySound(bounceOffTable);
		}
		
		if(tableBounces + otherBounces >= maxBounces) isDone = true;
		collided = true;
	}
	
	/// <summary>
	/// Swaps in the forward direction captured in Awake for rendering; OnPostRender restores the
	/// real one.
	/// </summary>
	public virtual void OnPreRender()
	{
		realPosition = transform.forward;
		transform.forward = renderPosition;
	}
	
	public virtual void OnPostRender()
	{
		transform.forward = realPosition;
	}
	
	public virtual void DebugWeightedLerp()
	{
		if(current.Count < maxCurrent) return;
	}
	
	/// <summary>
	/// Draws a line strip through the xyz of each recorded sample and ignores w.
	/// </summary>
	public virtual void DebugCurrent()
	{
		if(current != null && current.Count < 2) return;
		
		Vector3 startPos = new Vector3(current[0].x, current[0].y, current[0].z);
		for(int i = 1; i < current.Count; i++)
		{
			Vector3 endPos = new Vector3(current[i].x, current[i].y, current[i].z);
			Debug.DrawLine(startPos, endPos);
			startPos = endPos;
		}
	}
	
	public virtual void Update()
	{
		lastPosition = transform.position;
		
		if(isThrown)
			secondsAlive += Time.deltaTime;
		
		
		// The ball sleeps at the bounce limit, and the sound plays only on the frame it first
		// becomes done.
		if(tableBounces + otherBounces >= maxBounces)
		{
			GetComponent<Rigidbody>().Sleep();
			if (!isDone)
				Utilities.PlaySound(bounceOffTable);
			isDone = true;
		}
		
		// Every velocity axis must be within 0.01 of zero while the ball is thrown; any motion
		// resets the stuck timer.
		if(Mathf.Abs(GetComponent<Rigidbody>().velocity.x) <= 0.01f
		&& Mathf.Abs(GetComponent<Rigidbody>().velocity.x) >= -0.01f
		&& Mathf.Abs(GetComponent<Rigidbody>().velocity.y) <= 0.01f
		&& Mathf.Abs(GetComponent<Rigidbody>().velocity.y) >= -0.01f
		&& Mathf.Abs(GetComponent<Rigidbody>().velocity.z) <= 0.01f
		&& Mathf.Abs(GetComponent<Rigidbody>().velocity.z) >= -0.01f
		&& isThrown)
		{
			secondsStuck += Time.deltaTime;
		}
		else
			secondsStuck = 0;
		
		if(secondsStuck > 3 && !isDone  && isThrown)
			isDone = true;
		// Unlike the stuck and bounce cases, a timeout also tells GameRules to start processing.
		if(secondsAlive > 15 && !isDone && isThrown)
		{
			gameRules.SetIsProcessing(true);
			isDone = true;
		}
	}
	
	/// <summary>
	/// Adds force to the moving ball and sets a flag that only Reset or SetSwatted clears.
	/// </summary>
	public virtual void Swat(float xForce, float yForce, float zForce)
	{
		Vector3 force = new Vector3(xForce, yForce, zForce);
		wasSwatted = true;
		gameObject.GetComponent<Rigidbody>().AddForce(force);
	}
	
	public virtual void Swat(Vector3 dir)
	{
		Swat(dir.x, dir.y, dir.z);
	}
	
	public virtual void Throw(Vector3 dir, Vector3 pos, float time)
	{
		Throw(dir.x, dir.y, dir.z, pos.x, pos.y, pos.z, time);
	}
	
	/// <summary>
	/// Classifies the shot by forward force: a zForce of 650 is a lob and 651 is a throw. Neither
	/// flag is cleared here, so Reset must run between throws.
	/// </summary>
	public virtual void Throw(float xForce, float yForce, float zForce, float xPos, float yPos, float zPos, float time)
	{
		Vector3 force = new Vector3();
		dontGoThroughThings.Reset();
		dontGoThroughThings.enabled = true;
		enabled = true;
		if(zForce <= 650)
			isLob = true;
		else
			isThrow = true;
		lastCupSank = null;
		
		secondsStuck = 0;
		secondsAlive = 0;
		GetComponent<Rigidbody>().WakeUp();
		isThrown = true;
		force.x = xForce;
		force.y = yForce;
		force.z = zForce;
		// The position is set before forces are added, so the push starts from the given point.
		transform.position = new Vector3(xPos, yPos, zPos);
		lastUpdateTime = time;
		
		// Each axis is added as a separate world-space force with the default force mode; gravity
		// is enabled only afterward.
		GetComponent<Rigidbody>().AddForce(Vector3.up * force.y);
		GetComponent<Rigidbody>().AddForce(Vector3.right * force.x);
		GetComponent<Rigidbody>().AddForce(Vector3.forward * force.z);
		GetComponent<Rigidbody>().useGravity = true;
		current.Clear();
		history.Clear();
	}
	
	public virtual void IgnoreCupsWithTag(string tag)
	{
		ignoreTag = tag;
	}
	
	public virtual GameObject GetLastCupSank()
	{
		return lastCupSank;
	}
	
	public virtual bool IsThrown()
	{
		return isThrown;
	}
	
	public virtual bool IsDone()
	{
		return isDone;
	}
	
	public virtual bool IsSank()
	{
		return sank;
	}
	
	/// <summary>
	/// Only table bounces count; floor hits do not.
	/// </summary>
	public virtual bool DidBounce()
	{
		return tableBounces > 0;
	}
	
	public virtual bool TouchedCup()
	{
		return touchedCup;
	}
	
	public virtual bool IsLob()
	{
		return isLob;
	}
	
	public virtual bool IsThrow()
	{
		return isThrow;
	}
	
	public virtual bool WasSwatted()
	{
		return wasSwatted;
	}
	
	public virtual void SetSwatted(bool swat)
	{
		wasSwatted = swat;
	}
	
	/// <summary>
	/// Applies a remote physics state only if its time is newer. For example, with lastUpdateTime
	/// 2.0, a state stamped 1.5 changes nothing except the position, which is always applied.
	/// </summary>
	public virtual void SetPhysics(Vector3 position, Quaternion rotation,
									Vector3 velocity, Vector3 angularVelocity, float time)
	{
		if(time > lastUpdateTime)
		{
			GetComponent<Rigidbody>().useGravity = true;
			lastUpdateTime = time;
			transform.position = position;
			transform.rotation = rotation;
			GetComponent<Rigidbody>().velocity = velocity;
			GetComponent<Rigidbody>().angularVelocity = angularVelocity;
		}
		transform.position = position;
	}
	
	public virtual Renderer GetRenderer()
	{
		return GetComponent<Renderer>();
	}
}
