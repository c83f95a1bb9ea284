/*
 * Holds the per-player state of a cup-throwing table game: cups sunk and left, shot counts,
 * reracks, turn and win flags, and a ball used by the subclass. Awake finds the menu, game and
 * rules controllers by scene name. Reset restores per-round state and lays out this side's cups,
 * and SetIsTurn switches between StartTurn and EndTurn, which enable or disable this side's cup
 * controllers. Cups are found by the "LeftSideCup" or "RightSideCup" tag, and Rerack moves the
 * unsunk ones onto fixed layouts mirrored in z. Throws, swats and held-ball positions leave
 * through the current protocol, and HandleNetworkReceive applies incoming ball state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using UnityScript.Lang;

[System.Serializable]
public class Player : MonoBehaviour {
	
	[HideInInspector]
	public Record record;

	// Network game
	protected bool isAcrossNetwork;
	
	/// <summary>
	/// Shot limit used by HasShotAll outside a rebuttal; set by SetMaxNumOfShots.
	/// </summary>
	protected int maxNumOfShots;
	
	protected Vector3 throwPosition;
	
	protected bool isOnLeftSideOfTable;
	
	// How many shots are needed to achieve a bonus
	protected int bonusAfterShots;
	
	protected Vector3 throwPower;
	
	/// <summary>
	/// Counts down in Update after a cup is picked for removal; the subclass sets it to 2 seconds.
	/// </summary>
	protected float removeOpponentCupTimer;
	
	/// <summary>
	/// Reset and StartTurn set this to (-300, -300), a point outside the screen, until a drag
	/// stores a real cursor point.
	/// </summary>
	protected Vector2 lastScreenPoint;
	
	protected bool isInputEnabled;
	
	protected bool isMyTurn;
	
	protected bool isHuman;
	
	protected string myName; 
	
	public float bloodAlcoholContent;
	
	protected bool hasHadRebuttle;
	
	protected int startingCups;
	
	public int cupsSank;
	
	public int totalCupsSank;
	
	protected int cupsLeft;
	
	protected int reracks;
	
	// The number of shots taken in a turn ( usually never reaches truly becomes 5, if it is a bounce the turn ends )
	public int numOfShots;
	
	// The number of shots taken in a turn successfully removing a cup ( if not reaching 3 before 5 attempts end turn )
	public int numOfShotsSuccess;
	
	protected bool canThrow;
	
	protected float swatSeconds;
	
	protected bool canRemoveOpponentCup;
	
	protected bool isWinner;
	
	protected bool isLoser;
	
	/// <summary>
	/// Ten counters, indexed 0 to 9 by StackCupAt and GetNumOfCupsStackedAt; Reset replaces them
	/// with zeros.
	/// </summary>
	protected int[] cupStacks;
	
	/// <summary>
	/// Each flag records that a layout of that size has been used; CanRerack refuses a second
	/// rerack to the same size.
	/// </summary>
	protected bool rerackedTen;
	
	protected bool rerackedSix;
	
	protected bool rerackedFour;
	
	protected bool rerackedThree;
	
	protected bool rerackedTwo;
	
	// Access to game info
	protected MenuData menuData;
	protected GameController gameController;
	protected GameRules gameRules;
	protected MenuController menuController;
	protected SimpleBall simpleBall;
	
	/// <summary>
	/// Six cursor offsets indexed by the menu's resolution index; only y is non-zero, from 45 up to
	/// 144 pixels.
	/// </summary>
	protected Rect[] playingBallOffset = new UnityScript.Lang.Array( new Rect(0,  45, 0, 0), new Rect(0,  60, 0, 0),
													new Rect(0,  85, 0, 0), new Rect(0, 112.5f, 0, 0), 
													new Rect(0, 144, 0, 0), new Rect(0, 144, 0, 0) ).ToBuiltin(typeof(Rect)) as Rect[];
	
	public Player(){
		cupStacks = new int[10];
	}
	
	
	//******************************//
	//		  Network games		    //
	//******************************//	

	public virtual void HandleSendBallPosition() {
		
		// Runs every frame from Update, so while the ball is held on this player's turn its
		// position is sent each frame.
		if( isMyTurn && !simpleBall.IsThrown() )
			(gameRules.GetCurrentProtocol() as Protocol).MessageHolding( simpleBall.GetPosition() );
	}
	//*******END NET METHODS********//
	
	
	public virtual void Awake(){
		isAcrossNetwork = false;
		
		simpleBall = new SimpleBall();
		
		removeOpponentCupTimer = 0;
		
		// The scene must hold objects named MenuControl, MenuData, GameControl and GameRules, each
		// with the matching component.
		menuController  = GameObject.Find("MenuControl").GetComponent( typeof( MenuController ) ) as MenuController;
		menuData  = GameObject.Find("MenuData").GetComponent( typeof( MenuData ) ) as MenuData;
		gameController  = GameObject.Find("GameControl").GetComponent( typeof( GameController ) ) as GameController;
		gameRules = GameObject.Find("GameRules").GetComponent( typeof( GameRules ) ) as GameRules;
		
		// Two reracks per player; only reracks of the opponent's cups use them up, and Reset does
		// not restore the count.
		reracks = 2;
		
		record = new Record();
	}
	
	public virtual bool IsOnLeftSideOfTable(){
		return isOnLeftSideOfTable;
	}
	
	public virtual void Reset(int numCups, bool newGame) {
		
		Input.ResetInputAxes();
		
		cupStacks = new int[10];
		
		lastScreenPoint = new Vector2(-300, -300);
		
		// Record, blood alcohol and lifetime sink count survive between rounds and are cleared
		// only for a new game.
		if(newGame){
			record.Reset();
			bloodAlcoholContent = 0;
			totalCupsSank = 0;
			Debug.Log("New Game In Player BAC :0" );
		}
		cupsSank = 0;
		startingCups = numCups;
		cupsLeft = numCups;
		
		
		swatSeconds = 0;
		numOfShots = 1;
		numOfShotsSuccess = 0;
		
		hasHadRebuttle = false;
		
		canRemoveOpponentCup = false;
		ResetCups(numCups);
		
		rerackedTen = false;
		rerackedSix = false;
		rerackedFour = false;
		rerackedThree = false;
		rerackedTwo = false;
		
		// prevent coroutine ignore error
		isWinner = false;
		isLoser = false;
		
		// Stops coroutines last, so a subclass that starts one after calling this keeps it
		// running.
		StopAllCoroutines();
	}	
	
	public virtual void GotBounceTableShot(){
		canRemoveOpponentCup = true;
	}
	
	/// <summary>
	/// Needs both the bounce flag and cups still to sink: with 6 starting cups and 6 sunk, it
	/// returns false even after a bounce shot.
	/// </summary>
	public virtual bool CanRemoveOpponentCup() {
		bool can = canRemoveOpponentCup;
		
		if(can)
			can = cupsSank < startingCups;
		 
		return can;
	}
	
	public virtual float GetBloodAlcoholContent(){
		return bloodAlcoholContent;
	}
	
	public virtual bool ShootRebuttleShots() {
		hasHadRebuttle = true;
		return true;
	}
	
	public virtual bool HasHadRebuttle() {
		return hasHadRebuttle;
	}
	
	public virtual bool IsWinner() {
		return isWinner;
	}
	
	public virtual void WonTheGame() {
		isWinner = true;
	}
	
	public virtual bool IsLoser() {
		return isLoser;
	}
	
	public virtual void LostTheGame() {
		isLoser = true;
	}
	
	public virtual Vector3 GetThrowPower() {
		return throwPower;
	}
	
	public virtual Vector3 GetThrowPosition() {
		return throwPosition;
	}
	
	public virtual void SankCup(bool wasFromThrow, GameObject cupObj) {
		SankCup(wasFromThrow);
	}
	
	public virtual void SankCup(bool wasFromThrow) {
		
		cupsSank++;
		totalCupsSank++;
		if(wasFromThrow){
			numOfShotsSuccess++;
		}
	}
	
	public virtual void LostCup() {
		
		PlayDrinkSound();
		
		cupsLeft--;
		
		// Lost Cup so add to bloodAlcoholContent
		if(bloodAlcoholContent < 0.24f){
			// Adding stops once the value reaches 0.24, so it ends less than one 0.015 step above
			// that.
			bloodAlcoholContent += 0.015f;
			Debug.Log("BAC" + ":" + bloodAlcoholContent);
		}
	}
	
	public virtual int GetCupsSank() {
		return cupsSank;
	}
	
	public virtual int GetCupsLeft() {
		return cupsLeft;
	}
	
	public virtual int GetNumOfCupsStackedAt(int x) {
		return cupStacks[x];
	}
	
	public virtual void StackCupAt(int x) {
		cupStacks[x] = cupStacks[x] + 1;
	}
	
	public virtual void SetIsTurn(bool isTurn) {
		
		if(isTurn)
			StartTurn();
		else
			EndTurn();
	}

	public virtual void StartTurn() {
		
		// Disable players cups to throw at
		EnableMyCups(false);
		
		canThrow = true;
		isMyTurn = true;
		
		// Puts the ball back at this side's throw position for the new turn.
		simpleBall.SetPosition( throwPosition );
		
		Input.ResetInputAxes();
		lastScreenPoint = new Vector2(-300, -300);
	}
	
	public virtual bool IsTurn() {
		return isMyTurn;
	}
	
	public virtual void EndTurn() {
	
		// Give control back to your cups
		EnableMyCups(true);
		
		canThrow = false;
		isMyTurn = false;
	}
	
	public virtual bool CanThrow() {
		return canThrow;
	}
	
	public virtual void ResetShotCount() {
		numOfShots = 1;
		numOfShotsSuccess = 0;
	}
	
	public virtual void IncrementNumOfShots() {
		numOfShots += 1;
	}
	
	/// <summary>
	/// During a rebuttal the turn lasts while successes keep pace: numOfShots starts at 1, so one
	/// miss with no success gives 2 &gt;= 0 + 2 and ends it. Otherwise, with a limit of 3, it ends
	/// once the counter reaches 4.
	/// </summary>
	public virtual bool HasShotAll() {
		
		if(hasHadRebuttle) 
			return numOfShots >= numOfShotsSuccess + 2;
		
		return numOfShots > maxNumOfShots;
	}
	
	public virtual void ResetCups(int numCups){
		GameObject[] findCups = null;
		
		if(isOnLeftSideOfTable)
			findCups = GameObject.FindGameObjectsWithTag("LeftSideCup");
		else
			findCups = GameObject.FindGameObjectsWithTag("RightSideCup");
		
		int index=0;
		foreach(GameObject cup in findCups ) {
			CupController cupCon = cup.GetComponentInChildren( typeof(CupController) ) as CupController;
			
			// Sink if not needed
			if( index < numCups  ){
				cupCon.Reset();
			}
			else{
				cupCon.Sink();
			}
			
			index++;
		}
		
		// Start with 10 cups...rerack else
		if(numCups == 10)
			Rerack(GetPositionArray(10), true);
		// Only counts 10, 6, 4, 3 and 2 have layouts; any other count leaves the cups where they
		// stand. Passing true lays out own cups and does not use up a rerack.
		if(numCups == 6)
			Rerack(GetPositionArray(6), true);
		if(numCups == 4)
			Rerack(GetPositionArray(4), true);
		if(numCups == 3)
			Rerack(GetPositionArray(3), true);
		if(numCups == 2)
			Rerack(GetPositionArray(2), true);
	}
	
	/// <summary>
	/// Reracks the opponent's cups to the number still standing, startingCups minus the cups this
	/// player has sunk.
	/// </summary>
	public virtual void Rerack() {
		Rerack(startingCups - cupsSank);
	}
	
	public virtual void Rerack(int numCups) {
		
		
		if(numCups == 10)
			Rerack(GetPositionArray(10), false);
		if(numCups == 6)
			Rerack(GetPositionArray(6), false);
		if(numCups == 4)
			Rerack(GetPositionArray(4), false);
		if(numCups == 3)
			Rerack(GetPositionArray(3), false);
		if(numCups == 2)
			Rerack(GetPositionArray(2), false);
	}
	
	
	public virtual void Rerack(List<Vector3> positions, bool rerackMyCups) {
		
		
		int size = positions.Count;
		
		// Record rerack info for skillz games
		if (PlayerPrefs.GetInt("skillz") == 1){
			// When that integer preference is 1, the rerack size is also stored in player
			// preferences, except for the 10-cup layout.
			PlayerPrefs.SetString("canRerack", "false");
			Debug.Log("Reracked at " + size);
			if(size != 10){
				PlayerPrefs.SetString("rerack", "" + size );
				Debug.Log("prefRerack:" + PlayerPrefs.GetString("rerack"));
			}
		}
		
		if(!rerackMyCups)
			reracks--;
		
		// Sizes without a flag return here, so no cups move.
		if(size == 2)
			rerackedTwo = true;
		else if(size == 3)
			rerackedThree = true;
		else if(size == 4)
			rerackedFour = true;
		else if(size == 6)
			rerackedSix = true;
		else if(size == 10)
			rerackedTen = true;
		else
			return;
		
		int index;
		index = 0;
		
		GameObject[] reracker = null;
		
		if(rerackMyCups){
			if( isOnLeftSideOfTable )
				reracker = GameObject.FindGameObjectsWithTag("LeftSideCup");
			else
				reracker = GameObject.FindGameObjectsWithTag("RightSideCup");
		}
		else{
			if( isOnLeftSideOfTable )
				reracker = GameObject.FindGameObjectsWithTag("RightSideCup");
			else
				reracker = GameObject.FindGameObjectsWithTag("LeftSideCup");
		}
		
		
		
		// Sorts the cups by name in ascending string.Compare order: Cup3, Cup1, Cup2 become Cup1,
		// Cup2, Cup3 after two swaps. Names compare as text, so Cup10 sorts before Cup2.
		for(int j=0; j < reracker.Length; j++){
			for(int k=0; k < reracker.Length; k++){
				
				if( string.Compare( reracker[k].name, reracker[j].name ) < 0 && j < k){
					
					GameObject swap;
					swap = null;
		
					swap       = reracker[j];
					reracker[j]  = reracker[k];
					reracker[k]  = swap;
				}
				
			}
		}
		
		// Only unsunk cups take a slot, in sorted order, so the layout needs at least as many
		// positions as there are standing cups.
		foreach(GameObject cup in reracker ) {
			
			CupController cupCon = cup.GetComponentInChildren( typeof(CupController) ) as CupController;
			
			if(!cupCon.IsSank()){
				
				Vector3 pos = positions[index];
				
				// Layouts are given at positive z; these two flips put right-side cups at negative
				// z and leave left-side cups positive, whichever player reracks.
				if( isOnLeftSideOfTable && !rerackMyCups )
					pos.z = -pos.z;
				
				if( !isOnLeftSideOfTable )
				{	
					if(rerackMyCups)
						pos.z = -pos.z;
				}
				
				cup.transform.position = pos;
				
				index++;
			}
		}
	}

	
	//************************Player Related Logic*****************//		
	public virtual void Update () {
		
		
		HandleSendBallPosition();
		
		// Dont allow multiple swat usages
		if ( swatSeconds > 0 ) { 
	       	swatSeconds -= Time.deltaTime;
	    }
		
		// Wait for that cup to sink before removing others
		if( removeOpponentCupTimer > 0)
   			removeOpponentCupTimer -= Time.deltaTime;
	
	

	}

	
	public virtual void HandleNetworkReceive(bool netIsDone, bool netIsThrown, bool netWasSwatted, bool netDidBounce, Vector3 netPosition){
		simpleBall.SetIsDone( netIsDone );
		simpleBall.SetIsThrown( netIsThrown );
		simpleBall.SetWasSwatted( netWasSwatted );
		simpleBall.SetDidBounce( netDidBounce );
		// The incoming position is ignored only while it is this player's turn and the ball is not
		// yet thrown, when the local hold places it.
		if(!isMyTurn || simpleBall.IsThrown())
			simpleBall.SetPosition( netPosition );
	}
	public virtual void SendThrowBall( Vector3 vec){
		simpleBall.SetIsThrown( true );
		(gameRules.GetCurrentProtocol() as Protocol).MessageThrowBall(gameObject.name, vec, simpleBall.GetPosition(), Time.timeSinceLevelLoad);
		
		gameRules.SetIsProcessing(true);
	}
	public virtual void SendSwatBall( Vector3 vec){
		(gameRules.GetCurrentProtocol() as Protocol).MessageSwatBall( vec );
	}
	
	public virtual bool HasBonus() {
		return (hasHadRebuttle ? false :  false);
	}
	
	public virtual string GetName() {
		return myName;
	}
	
	public virtual void SetName(string newName) {
		myName = newName;
	}
	
	public virtual void SetIsHuman(bool human) {
		isHuman = human;
	}
	
	public virtual bool IsHuman() {
		return isHuman;
	}
	
	public virtual void SetReracks(int numReracks) {
		reracks = numReracks;
	}
	
	public virtual int GetReracks() {
		return reracks;
	}
	
	/// <summary>
	/// With 10 starting cups and 4 sunk, 6 remain, so a rerack is allowed if no six-cup rerack has
	/// happened; the starting size never qualifies, nor do counts without a layout.
	/// </summary>
	public virtual bool CanRerack() {
		if( reracks > 0 && isMyTurn  && !simpleBall.IsThrown() ){
			
			int left = startingCups - cupsSank;
			
			return (left == 10 && !rerackedTen && startingCups != 10) ||
					(left == 6 && !rerackedSix && startingCups != 6) ||
					(left == 4 && !rerackedFour && startingCups != 4) ||
					(left == 3 && !rerackedThree && startingCups != 3) ||
					(left == 2 && !rerackedTwo && startingCups != 2);
			
		}
		
		return false;
	}
	
	public virtual void IgnoreInput() {
		isInputEnabled = false;
	}
	
	public virtual void EnableInput() {
		isInputEnabled = true;
	}
	
	public virtual float GetRemoveOpponentCupTimer() {
		return removeOpponentCupTimer;
	}
	
	public virtual void EnableMyCups(bool use){
		GameObject[] toEditCups = null;
		
		if(isOnLeftSideOfTable)
			toEditCups = GameObject.FindGameObjectsWithTag("LeftSideCup");
		else
			toEditCups = GameObject.FindGameObjectsWithTag("RightSideCup");
		
		for(int i=0; i < toEditCups.Length; i++){
			
			// Each cup's controller sits on a child named Beer, found by the path "cup name/Beer";
			// only that component is switched, not the cup object.
			CupController cupController = (CupController)GameObject.Find( toEditCups[i].name + "/Beer" ).GetComponent( typeof( CupController ) );
			cupController.enabled = use;
		}
		
	}
	
	/// <summary>
	/// Slots form rows along z with the single cup at the smallest z; for 10 cups, rows of 1, 2, 3
	/// and 4 run from z 12.3 to 15.67. Counts other than 10, 6, 4, 3 and 2 return null.
	/// </summary>
	public virtual List<Vector3> GetPositionArray(int cups) {
		List<Vector3> positions = null;

		positions = new List<Vector3>();
		
		if(cups == 10){
			positions.Add(new Vector3(0.3f, 1.7f, 12.3f));
			positions.Add(new Vector3(0.96f, 1.7f, 13.42f));
			positions.Add(new Vector3(-0.38f, 1.7f, 13.42f));
			positions.Add(new Vector3(1.6f, 1.7f, 14.55f));
			positions.Add(new Vector3(0.3f, 1.7f, 14.55f));
			positions.Add(new Vector3(-1.01f, 1.7f, 14.55f));
			positions.Add(new Vector3(2.27f, 1.7f, 15.67f));
			positions.Add(new Vector3(0.96f, 1.7f, 15.67f));
			positions.Add(new Vector3(-0.376f, 1.7f, 15.67f));
			positions.Add(new Vector3(-1.68f, 1.7f, 15.67f));
			return positions;	
		}
		else if(cups == 6){
			positions.Add(new Vector3(0.3f, 1.7f, 13.42f));
			positions.Add(new Vector3(0.96f, 1.7f, 14.55f));
			positions.Add(new Vector3(-0.38f, 1.7f, 14.55f));
			positions.Add(new Vector3(1.6f, 1.7f, 15.67f));
			positions.Add(new Vector3(0.3f, 1.7f, 15.67f));
			positions.Add(new Vector3(-1.01f, 1.7f, 15.67f));
			return positions;
		}
		else if(cups == 4){
			positions.Add(new Vector3(0.3f, 1.7f, 13.42f));
			positions.Add(new Vector3(0.96f, 1.7f, 14.55f));
			positions.Add(new Vector3(-0.38f, 1.7f, 14.55f));
			positions.Add(new Vector3(0.3f, 1.7f, 15.67f));
			return positions;
		}
		else if(cups == 3){
			positions.Add(new Vector3(0.3f, 1.7f, 14.55f));
			positions.Add(new Vector3(0.96f, 1.7f, 15.67f));
			positions.Add(new Vector3(-0.376f, 1.7f, 15.67f));
			return positions;
		}
		else if(cups == 2){
			positions.Add(new Vector3(0.3f, 1.7f, 14.25f));
			positions.Add(new Vector3(0.3f, 1.7f, 15.67f));
			return positions;
		}
		
		return null;
	}
	
	public virtual void PlaySound(AudioSource sound){
		if(sound != null)
			sound.Play();
	}
	
	public virtual void SetBonusAfterShots(int shots){
		bonusAfterShots = shots;
	}
	
	/// <summary>
	/// Throw positions are mirrored in z, at 15 for the left side and -15 for the right.
	/// </summary>
	public virtual void SetIsOnLeftSideOfTable(bool ls) {
		isOnLeftSideOfTable = ls;
		
		if(isOnLeftSideOfTable)
			throwPosition = new Vector3(0, 5, 15);
		else
			throwPosition = new Vector3(0, 5, -15);

	}
	
	public virtual  void SetMaxNumOfShots(int max) {
		maxNumOfShots = max;
	}
	
	
	
	public virtual void PlaySwatSound() {

	}
	
	public virtual void PlayDrinkSound() {
		
	}
	
	/// <summary>
	/// SendThrowBall marks the ball thrown, sends the vector with the ball position and level time,
	/// then sets the rules to processing.
	/// </summary>
	public virtual void ThrowBall(Vector3 pow){
		SendThrowBall(pow);
	}
	
	public virtual void SwatBall(Vector3 pow) {
		SendSwatBall(pow);
	}

	public virtual void SetIsAcrossNetwork(bool acrossNetwork) {
		isAcrossNetwork = acrossNetwork;
	}
	
	public virtual bool IsAcrossNetwork(){
		return isAcrossNetwork;
	}
	

}
