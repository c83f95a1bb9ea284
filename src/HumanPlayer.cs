/*
 * Turns mouse input into the local player's actions: charging and throwing on its own turn,
 * picking an opponent cup to remove after a bounce shot, and swatting the opponent's bounced ball
 * otherwise. Each frame Update chooses one branch from the shared turn flags. While the ball is
 * held it follows the cursor, and SetCharge turns cursor and charge into throwPower. Releasing the
 * button calls ThrowBall, which hands the force to the base class to send. After Reset, Update
 * does nothing for half a second.
 */
using UnityEngine;
using System.Collections;

using System;

[System.Serializable]
public class HumanPlayer : Player{
	
	private bool useOscillation;
	private float startPower;
	private float endPower;
	/// <summary>
	/// Throw strength, kept between startPower and endPower; with the defaults of 550 and 750 and a
	/// chargeSpeed of 25 per second, one sweep from bottom to top takes 8 seconds.
	/// </summary>
	private float chargePower;
	private float chargeSpeed;
	private bool chargePowerUp;
	/// <summary>
	/// Set through SetIsCursorOverInput; while true, a press or release neither starts, updates nor
	/// throws a charge.
	/// </summary>
	private bool  isCursorOverInput;
	private bool isHoldingBall;
	
	protected Vector3 viewingCupRemovalPosition;	
	protected Vector3 viewingPosition;	
	protected Vector3 viewingRotation;
	
	/// <summary>
	/// While true, Update returns at once, so the base timers do not tick and no input is read.
	/// </summary>
	protected bool waitForReset;
	
	
	public override void Awake(){	
		base.Awake();
	
		isInputEnabled = true;
		isHoldingBall = false;
		useOscillation = true;
		isHuman = true;
		isCursorOverInput = false;
		startPower = 550;
		endPower = 750;
		chargeSpeed = 25;
		
		myName = "Human";
	}
	
	
	
	
	
	public override void Reset(int numCups, bool newGame){
		base.Reset(numCups, newGame);

		chargePower = startPower;
		chargePowerUp = true;
		
		// StartCoroutine has to follow base.Reset, which ends by stopping all coroutines; started
		// earlier, WaitForReset would be cancelled and input would stay locked.
		waitForReset = true;
		StartCoroutine(WaitForReset());
	}

	public virtual IEnumerator WaitForReset(){
		yield return new WaitForSeconds(0.5f);
		
		waitForReset = false;
		isHoldingBall = false;
	}
	

	public virtual float GetCharge(){
		return chargePower;
	}

	/// <summary>
	/// Returns a 0-to-1 fraction: with a charge of 650 in the range 550 to 750, (650 - 550) / 200 =
	/// 0.5.
	/// </summary>
	public virtual float GetChargeAsPercentage(){
		float min = startPower;
		float max = endPower;
		return (Mathf.Abs(chargePower) - min) / (max - min);
	}

	public override void StartTurn(){
		base.StartTurn();
		
		chargePower = startPower;
	}
	
	

	public override void Update () {
		
		//  input across the network is handled
		// by network rpc function 
		if(isAcrossNetwork || waitForReset){
			return;
		}
		// Human Player controls turn by turn
		// Hold and charge ball, swat opponent ball, remove enemy cup
		
		if( !isHoldingBall && isMyTurn )
			simpleBall.SetPosition( throwPosition );
			
		base.Update();
		
		// Disable control if not your play control or a cup has been selected for removal
		if( !isInputEnabled )
			return;
		
		Ray ray = new Ray();
		Vector3 forward = new Vector3();
		RaycastHit hit = new RaycastHit();	
		
		GameObject cupGameObj = null;
		GameObject ownerObj = null;
		
		Vector2 screenPoint = Input.mousePosition;
		
		// Shifts the cursor by the offset for the current resolution index; only the y values are
		// non-zero, e.g. 45 pixels up at index 0.
		screenPoint.x += playingBallOffset[ menuController.GetResolutionIndex() ].x;
		screenPoint.y += playingBallOffset[ menuController.GetResolutionIndex() ].y;

		
		if(!isInputEnabled)
			screenPoint = lastScreenPoint;
		
		// Remove my opponent cup below in hole
		if(canRemoveOpponentCup && !isAcrossNetwork){
			
			if( Input.GetMouseButtonUp(0) ){
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				forward = ray.direction;
				forward *= 1000;
				
				int layerMask = 1<<9;   //  0x0200
  
				// use ~ to invert mask to ignore layer 9
				layerMask = ~layerMask;
				if (Physics.Raycast(ray, out hit, 100, layerMask)){
					if(hit.collider != null && (hit.collider.gameObject.name == "CupWall" || hit.collider.gameObject.name == "Beer")){
						CupController cupController = null;
						cupGameObj = hit.collider.gameObject.transform.parent.gameObject;
						cupController = cupGameObj.GetComponentInChildren( typeof(CupController) ) as CupController;
						
						// A left-side player may only pick an unsunk right-side cup, and the
						// reverse; hits on own or sunk cups do nothing.
						if(!cupController.IsSank() && isOnLeftSideOfTable && cupGameObj.tag == "RightSideCup"){
							ownerObj = cupController.GetOwnerObj();
							(gameRules.GetCurrentProtocol() as Protocol).MessageSinkCup(gameObject.name, ownerObj.name, cupGameObj.name, false);
							
							canRemoveOpponentCup = false;
							removeOpponentCupTimer = 2f;
							// Blocks further picks and locks game input for 2.25 seconds, the 2
							// second timer plus a quarter second.
							gameController.IgnoreInput(0.25f + removeOpponentCupTimer);
						}
						else if(!cupController.IsSank() && !isOnLeftSideOfTable && cupGameObj.tag == "LeftSideCup"){
							ownerObj = cupController.GetOwnerObj();
							(gameRules.GetCurrentProtocol() as Protocol).MessageSinkCup(gameObject.name, ownerObj.name, cupGameObj.name, false);
							
							canRemoveOpponentCup = false;
							removeOpponentCupTimer = 2f;
							gameController.IgnoreInput(0.25f + removeOpponentCupTimer);
						}
					}
				}
			}
		}
		else if(isMyTurn && isInputEnabled  && !isAcrossNetwork){ // Charge ball
			if(canThrow && GUI.tooltip != "mouseOver"){
				
				// Check for mouse button down and make sure cursor is not over ui
				if(Input.GetMouseButton(0) ){
					
					// Begin charging
					if(isInputEnabled && !isHoldingBall && !isCursorOverInput ){
						// The first held frame only grabs the ball and restarts the charge; the
						// ball follows the cursor from the next frame on.
						isHoldingBall = true;
						chargePower = startPower;
					}
					else if( !isCursorOverInput && isHoldingBall ){
				
						
						lastScreenPoint = screenPoint;
						
						// power of ball based on how long we've charged it
						simpleBall.SetIsThrown(false);
						simpleBall.SetPosition( Camera.main.ScreenToWorldPoint( new Vector3(lastScreenPoint.x, lastScreenPoint.y, 5) ) );
						
						// Without oscillation the charge stays at startPower for the whole hold.
						if (useOscillation) {
							if ( chargePowerUp ){
								chargePower += chargeSpeed * Time.deltaTime;
								if ( chargePower >= endPower)
							   		chargePowerUp = false;
							}
							else{
								chargePower -= chargeSpeed * Time.deltaTime;
								if ( chargePower <= startPower)
							   		chargePowerUp = true;
							}
						}
						
						SetCharge(chargePower, lastScreenPoint);
					}
				}
				else if(Input.GetMouseButtonUp(0) && isHoldingBall && isInputEnabled && !isCursorOverInput){
					
					// Release Ball
					lastScreenPoint = screenPoint;
					
					simpleBall.SetPosition( Camera.main.ScreenToWorldPoint( new Vector3(lastScreenPoint.x, lastScreenPoint.y, 5) ) );
					SetCharge(chargePower, lastScreenPoint);
					ThrowBall();
					isHoldingBall = false;
					
					
				}
				else{
					isHoldingBall = false;
				}
				
				
			}
		
			
		}
		else if(Input.GetMouseButton(0) && swatSeconds <= 0.01f && !isMyTurn && 
				simpleBall.DidBounce() && !simpleBall.IsDone() ){
				
			Vector3 mousePos = Input.mousePosition;
			Vector3 screenPos = Camera.main.WorldToScreenPoint( simpleBall.GetPosition() );
				
			if(screenPos.x > mousePos.x - 80 && screenPos.x < mousePos.x + 80 && screenPos.y > mousePos.y - 80 && screenPos.y < mousePos.y + 80){
				
				float distX = mousePos.x - screenPos.x;
				float distY = mousePos.y - screenPos.y;
				
				float cursorDistance = Mathf.Sqrt( (distX * distX) + (distY * distY) );
				
				
				// get 3D world position with z coordinate from screen
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				forward = ray.direction;
				
				// The 80 pixel box test above is followed by this distance test, which trims the
				// box corners that lie up to about 113 pixels away.
				if(cursorDistance < 100){
					
					// The ball must be over this player's own half: beyond z = 8 for the left
					// side, below z = -8 for the right, where the cup layouts put each side's
					// cups.
					if( ( simpleBall.GetPosition().z > 8 && isOnLeftSideOfTable ) || (simpleBall.GetPosition().z < -8 && !isOnLeftSideOfTable)  ) {
						
						PlaySwatSound();
								
						swatSeconds = 1;
						
						// Launch ball into table
						forward.x *= 300;
						// Scales the camera ray's direction per axis into the swat force;
						// swatSeconds of 1 blocks another swat until the base Update counts it
						// down to 0.01 or less.
						forward.y *= 1500;
						forward.z *= 800;
						
						SwatBall(forward);
					}
				}
			}
		}
		else{
			isHoldingBall = false;
		}
	}
	
	
	public virtual void SetIsCursorOverInput(bool over){
		isCursorOverInput = over;
	}
	
	/// <summary>
	/// Clamps first, e.g. a power of 800 becomes 750 and 500 becomes 550, then combines it with the
	/// cursor ray to form throwPower.
	/// </summary>
	public virtual void SetCharge(float power, Vector2 pos) {
		
		if(power < startPower)
			chargePower = startPower;
		else if(power > endPower)
			chargePower = endPower;
		else
			chargePower = power;
		
		// get 3D world position with z coordinate from screen
		Ray ray = Camera.main.ScreenPointToRay( pos );
		Vector3 forward = ray.direction;
		
		forward.x *= 700;		
		forward.y += 0.5f;
		forward.y *= 1500;
		forward.z *= chargePower;
		
		throwPower = forward;
	}
	
	public virtual void SetCharge(float power) {
		SetCharge(power, lastScreenPoint);
	}
	
	/// <summary>
	/// Rebuilds throwPower from lastScreenPoint and chargePower with the same formula as SetCharge,
	/// then sends it through the base ThrowBall; a player who has lost cannot throw.
	/// </summary>
	public virtual void ThrowBall() {
		
		if( isLoser )
			return;
			
		Ray ray = Camera.main.ScreenPointToRay( lastScreenPoint );
		Vector3 forward = ray.direction;
		
		
		forward.x *= 700;		
		forward.y += 0.5f;
		forward.y *= 1500;
		forward.z *= chargePower;

		throwPower = forward;
		
		ThrowBall(throwPower);
		
		canThrow = false;
	}
	
	
	public virtual void PutBallAtLastPos(){
		
	}
	
	public virtual bool IsHoldingBall(){
		return isHoldingBall;
	}
	
	/// <summary>
	/// A hold in progress is dropped, so it restarts from startPower on the next held frame.
	/// </summary>
	public virtual void SetIsInputEnabled(bool use) {
		isInputEnabled = use;
		isHoldingBall = false;
	}
	
	public virtual Vector3 GetViewingPosition(){
		return viewingPosition;
	}
	
	public virtual Vector3 GetViewingCupRemovalPosition(){
		return viewingCupRemovalPosition;
	}
	
	public virtual Vector3 GetViewingRotation(){
		return viewingRotation;
	}
	
	public override void SetIsOnLeftSideOfTable(bool ls) {
		base.SetIsOnLeftSideOfTable(ls);

		if(isOnLeftSideOfTable){
			viewingCupRemovalPosition = new Vector3(0, 20, -12);
			viewingPosition = new Vector3(0, 10, 25);
			viewingRotation = new Vector3(10, 180, 0);
		}
		else{
			viewingCupRemovalPosition = new Vector3(0, 20, 12);
			viewingPosition = new Vector3(0, 10, -25);
			viewingRotation = new Vector3(10, 0, 0);
		}
	}
	
	/// <summary>
	/// Without oscillation startPower rises to 650, the middle of the range, so
	/// GetChargeAsPercentage gives 0.5; the new value applies at the next charge start.
	/// </summary>
	public virtual void SetUseOscillation(bool use) {
		
		if(use)
			startPower = 550;
		if(!use)
			startPower = 650;
		
		useOscillation = use;
	}
}
