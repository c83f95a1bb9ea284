/*
 * Drives a computer opponent. Each frame, Update starts RunAI, which does nothing unless canThrow
 * is set; otherwise it waits in stages, rechecks isMyTurn after each wait, and then throws. The
 * throw vector comes from powerArrayAI, which GetPowerArrayAI builds as three equal blocks
 * (midArc, highArc, lowArc) with one entry per remaining cup, and is then jittered by a
 * difficulty-based box offset and by drinking noise. RunAI rebuilds the list whenever it reracks,
 * and RemoveFromPowerArrayAI deletes a sunk cup's three entries so each block keeps one entry per
 * cup still standing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AIPlayer : Player
{
    /// <summary>
    /// Negative disables test mode. Values 1 to 5 force a rerack at 10, 6, 4, 3 and 2 cups
    /// respectively, unless that formation was already used.
    /// </summary>
    public int testLevelA = -1;
    /// <summary>
    /// When both test levels are non-negative, RunAI always aims at the first cup; 1, 2 and 3 force
    /// the mid, high and low block, and a non-negative value also stops RunAI from removing an
    /// opponent cup.
    /// </summary>
    public int testLevelB = -1;
    int intelligenceAI;
    /// <summary>
    /// Layout is [mid block | high block | low block], each block holding the same number of
    /// entries. Index i of a block and index i of the other blocks aim at the same cup.
    /// </summary>
    List<Vector3> powerArrayAI;
    int maxReracksAI;
    /// <summary>
    /// Half-width of the random box added to every throw; RunAI draws each axis from -offsetBoxAI
    /// to +offsetBoxAI.
    /// </summary>
    int offsetBoxAI;
    int lastShotAI;
    /// <summary>
    /// cupsSank as of the last shot; when cupsSank differs from it, a cup has fallen since then and
    /// its entries must be pruned.
    /// </summary>
    int lastCupsSankAI;
    int rerackedAtAI;
    /// <summary>
    /// Set by SankCup and consumed, then cleared, by RunAI on the next turn.
    /// </summary>
    GameObject myLastCupSank;

    /*
	 * Initialize AI player
	 */
	public override void Awake ()
	{
		base.Awake ();
		
		isHuman = false;
		
		// default AI skill when game scene starts
		SetAIDifficulty(intelligenceAI);
		
		// Gives RunAI a full ten-cup list even before any Reset call arrives.
		powerArrayAI = GetPowerArrayAI(10);

		myName = "CPU";
		myLastCupSank = null;
	}
	
	public override void Reset (int numCups, bool newGame)
	{
		base.Reset(numCups, newGame);
		lastShotAI = 0;
		lastCupsSankAI = 0;

		// Only the formation sizes 10, 6, 4, 3 and 2 rebuild the list; any other count leaves the
		// previous list in place.
		if(numCups == 10)
			powerArrayAI = GetPowerArrayAI(10);
		if(numCups == 6)
			powerArrayAI = GetPowerArrayAI(6);
		if(numCups == 4)
			powerArrayAI = GetPowerArrayAI(4);
		if(numCups == 3)
			powerArrayAI = GetPowerArrayAI(3);
		if(numCups == 2)
			powerArrayAI = GetPowerArrayAI(2);

	}
	
	/*
	 * Return a random accuracy-decreasing vector3 when AI shoots while drinking
	 */
	public virtual Vector3 GetDrunkAccuracy() //Called in AIPlayer.RunAI()
	{
		Vector3 drunkAccuracy;
		
		// No drunk accuracy decrease from HARD
		if(intelligenceAI == 10)
			drunkAccuracy = new Vector3(0, 0, 0);
		
		else
		{
			// Random accuracy decrease based on AI's current blood alcohol
			float spread = bloodAlcoholContent;
			float x;
			float y;
			float z;
			// Squares bloodAlcoholContent times 30; for example, 0.1 gives 3 squared, which is 9,
			// so each axis falls roughly within plus or minus 4.5.
			spread = spread * 3 * 10 * (spread * 3 * 10);
			x = Random.Range(0, spread) - (spread * 0.5f);
			y = Random.Range(0, spread) - (spread	* 0.5f);
			z = Random.Range(0, spread) - (spread * 0.5f);
			drunkAccuracy = new Vector3(x, y, z);
		}
		
		return drunkAccuracy;
	}

	public virtual void SetAIDifficulty (int hardness) //Called in AIPlayer.Awake()
	{
		intelligenceAI = hardness;
		
		// Offset of Box that will be thrown at
		int[] arrayForOffset = {50, 45, 40, 35, 30, 25, 20, 15,
									  10, 0, 0};
		// Valid hardness is 0 to 10, since the table has eleven entries; for example, 0 gives 50
		// and both 9 and 10 give 0. Anything else throws IndexOutOfRangeException.
		offsetBoxAI = arrayForOffset[intelligenceAI];
	}

	public virtual void RemoveFromPowerArrayAI(GameObject cupRemoveObj) //Called in AIPlayer.RunAI() and AIPlayer.RemoveOpponentCupAI()
	{
		if(cupRemoveObj == null)
			return;
			
		// The tagged cup object is the parent of the object passed in, so the name comparison
		// below needs the parent.
		cupRemoveObj = cupRemoveObj.transform.parent.gameObject;
		GameObject[] cups = null;
		cups = GameObject.FindGameObjectsWithTag(isOnLeftSideOfTable ? "RightSideCup" : "LeftSideCup");
		// Sorts the opponent cups by name, ascending, so the position in this array lines up with
		// the entry order inside each block.
		for(int h = 0; h < cups.Length; h++)
		{		
			for(int k = 0; k < cups.Length; k++)
			{
				string x = cups[h].name;
				string z = cups[k].name;
				if(string.Compare(z, x) < 0 && h < k)
				{
					GameObject tempGO = null;
					tempGO = cups[h];
					cups[h] = cups[k];
					cups[k] = tempGO;
				}
			}
		}
		int counter = 0; //how big is offset
		for(int i = 0; i < cups.Length; i++) //go through all cups
		{
			CupController cc = null;
			GameObject cup = null;
			cup = cups[i];
			cc = cup.GetComponentInChildren(typeof(CupController)) as CupController;
			// counter ends as the number of standing cups whose names come before the removed one,
			// which is that cup's index within each block.
			if(!cc.IsSank())
				counter++;
			else
			{
				if(cup.name == cupRemoveObj.name) //in the case the last cup removed was shot by human, correct
				{
					break;
				}
			}
		}
		// Runs after cupsSank has already grown, so (startingCups-cupsSank)+1 is the block size
		// before removal. Example: with 7 cups (21 entries), a cup with 2 standing cups before it
		// is sunk; the block size is 7, and the indices are 16, 9 and 2.
		int first = ((startingCups-cupsSank)+1) * 2 + counter; //if you remove all the things before a certain index, the index of any coordinate of the cup will also be the same (and all of them are on the table)
		int second = (startingCups-cupsSank)+1 + counter;
		int third = counter;
		// Removes the highest index first so the two lower indices are not shifted by the earlier
		// removals.
		powerArrayAI.RemoveAt(first);
		powerArrayAI.RemoveAt(second);
		powerArrayAI.RemoveAt(third);
	}

	public override void Update ()
	{
		if(isAcrossNetwork)
			return;

		base.Update();
        // Harmless when started every frame, because RunAI clears canThrow before its first yield,
        // so later copies exit at once.
        StartCoroutine(RunAI());
	}
	
	public virtual IEnumerator RunAI()
	{
		Vector3 offsetBox = new Vector3();
		if(!canThrow)
			yield break;
			
		canThrow = false;
		// Random.Range with ints excludes the maximum, so the result spans -offsetBoxAI to
		// +offsetBoxAI inclusive; for example, with 50 the range is -50 to 50.
		offsetBox.x = UnityEngine.Random.Range(0, offsetBoxAI * 2 + 1) - offsetBoxAI ;
		offsetBox.y = UnityEngine.Random.Range(0, offsetBoxAI * 2 + 1) - offsetBoxAI ;
		offsetBox.z = UnityEngine.Random.Range(0, offsetBoxAI * 2 + 1) - offsetBoxAI ;

		if(lastCupsSankAI != cupsSank) //a cup has been removed since last AI turn, so remove the cup from powerArrayAI
		{
			RemoveFromPowerArrayAI(myLastCupSank);
			myLastCupSank = null;
		}

			
		yield return new WaitForSeconds(1);
		
		// The turn may end during the wait, so each later stage rechecks it before acting.
		if(!isMyTurn)
			yield break;
			
		if(canRemoveOpponentCup && testLevelB < 0) 
			RemoveOpponentCupAI();
		
		// Use RANDOM as hardness from AI          
		int rand = UnityEngine.Random.Range(0, startingCups-cupsSank);
		int blockRoll = UnityEngine.Random.Range(0, 10);
		lastShotAI = rand;
		// Recorded after RemoveOpponentCupAI, which prunes its own cup, so the next turn does not
		// prune that cup a second time.
		lastCupsSankAI = cupsSank;
		if(testLevelA >= 0 && testLevelB >= 0)
		{
			rand = 0;
			if(testLevelB == 1)
				blockRoll = 0;
				
			if(testLevelB == 2)
				blockRoll = 5;
			
			if(testLevelB == 3)
				blockRoll = 9;
		}
		// Use the WEIRD rerack --> put rest of balls in middle area of table
		if(CanRerack() && startingCups != 10 || (testLevelA >= 1 && !rerackedTen))
		{
			// Each rerack rebuilds powerArrayAI at the new formation size, so the block sizes
			// match the new count of cups left.
			if(startingCups-cupsSank == 10)
			{
				powerArrayAI = GetPowerArrayAI(10);
				Rerack(GetPositionArray(10), false); // False because AI
			}
		}
			
		if(CanRerack() && cupsLeft <= 6 && startingCups != 6 || (testLevelA >= 2 && !rerackedSix))
		{	
			if(startingCups-cupsSank == 6)
			{
				powerArrayAI = GetPowerArrayAI(6);
				Rerack(GetPositionArray(6), false);
			}
		}

		if(CanRerack() && cupsLeft <= 4 && startingCups != 4 || (testLevelA >= 3 && !rerackedFour))
		{	
			if(startingCups-cupsSank == 4)
			{
				powerArrayAI = GetPowerArrayAI(4);
				Rerack(GetPositionArray(4), false);
			}
		}

		if(CanRerack() && cupsLeft <= 3 && startingCups != 3 || (testLevelA >= 4 && !rerackedThree))
		{	
			if(startingCups-cupsSank == 3)
			{
				powerArrayAI = GetPowerArrayAI(3);
				Rerack(GetPositionArray(3), false);
			}
		}

		if(CanRerack() && cupsLeft <= 2 && startingCups != 2 || (testLevelA >= 5 && !rerackedTwo))
		{	
			if(startingCups-cupsSank == 2)
			{
				powerArrayAI = GetPowerArrayAI(2);
				Rerack(GetPositionArray(2), false);
			}
		}

		yield return new WaitForSeconds(1);
	
		// Wait till player is done drinking his beverage before AI shoots.
		if(!isMyTurn)
			yield break;

		// Modify rand(which determines which throwing power we will be using (AI)) based on what row of cups we are going for
		if(blockRoll <= 4)
		{
			// blockRoll 0 to 4 (half the rolls) keeps rand inside the mid block.
			rand = ((startingCups-cupsSank+1) * 0) + rand;
		}
		else if(blockRoll >= 5 && blockRoll <= 8)
		{
			// blockRoll 5 to 8 adds the block size, giving the high block. For example, with 7
			// cups left and rand 2, the index becomes 9.
			rand = ((startingCups-cupsSank+1) * 1) + rand - 1;
		}
		else
		{
			// blockRoll 9 moves rand into the low block at twice the block size, and the ball is
			// raised 5 units before this throw.
			rand = ((startingCups-cupsSank+1)*2) + rand - 2;
			//get the balls position and move it up above the table
			Vector3 vec = simpleBall.GetPosition();
			vec.y = vec.y + 5;
			simpleBall.SetPosition(vec);
		}
		// This shift is added on top of the block chosen above.
		if(testLevelA > 0 || testLevelB > 0)
		{
			if((totalCupsSank <= 10 && startingCups == 10) || (totalCupsSank <= 6 && startingCups == 6) || (totalCupsSank < 8 && startingCups == 3) || (totalCupsSank < 15 && startingCups == 6) || !isOnLeftSideOfTable)
			{
				rand = ((startingCups-cupsSank+1) * 1) + rand - 1;
			}
			else
			{
				rand = ((startingCups-cupsSank+1) * 2) + rand - 2;
			}
		}

		// here, if our randgeneratedto select the power in our powerarray is invalid due to some bug....do not throw the ball because our offset was incorrect
		if(rand < 0 || rand >= powerArrayAI.Count || powerArrayAI.Count == 0)
			yield break;
			
		// set throw power				
		throwPower = powerArrayAI[rand];
		// The table is laid out for the left side, so a right-side player mirrors the forward
		// component.
		if(!isOnLeftSideOfTable)
			throwPower.z = - throwPower.z;

		// Noise is added after mirroring, so the offset box and drinking noise are not flipped.
		throwPower = throwPower + offsetBox + GetDrunkAccuracy();
        yield return new WaitForSeconds(2);
		// A third turn check follows, since a Reset during the two-second wait can change
		// isMyTurn.
		if( !isMyTurn) // in case a reset makes the AI think it's its turn
			yield break;
        ThrowBall(throwPower);
	}
	
	/// <summary>
	/// Returns mid, then high, then low entries for 10, 6, 4, 3 or 2 cups, so the list holds three
	/// times the cup count; any other count returns null.
	/// </summary>
	public virtual List<Vector3> GetPowerArrayAI(int cups)
	{
		List<Vector3> powerArray;
		if(cups == 10)
		{
			List<Vector3> highArc = null;
			List<Vector3> midArc = null;
			
			highArc = new List<Vector3>();
			
			highArc.Add(new Vector3(+5f, 780f, -412));
			highArc.Add(new Vector3(+12.5f, 780, -430));
			highArc.Add(new Vector3(-2.5f, 780, -430));
			highArc.Add(new Vector3(+20f, 780, -448));
			highArc.Add(new Vector3(+5f, 780, -448));
			highArc.Add(new Vector3(-10f, 780, -448));
			highArc.Add(new Vector3(+27.5f, 780, -466));
			highArc.Add(new Vector3(12.5f, 780, -466));
			highArc.Add(new Vector3(-2.5f, 780, -466));
			highArc.Add(new Vector3(-17.5f, 780, -466));
			
			midArc = new List<Vector3>();
			midArc.Add(new Vector3(5, 400, -730));
			midArc.Add(new Vector3(19, 400, -745));
			midArc.Add(new Vector3(-11, 400, -745));
			midArc.Add(new Vector3(38, 400, -780));
			midArc.Add(new Vector3(5, 400, -780));
			midArc.Add(new Vector3(-25, 400, -780));
			midArc.Add(new Vector3(58, 400, -805));
			midArc.Add(new Vector3(23, 400, -805));
			midArc.Add(new Vector3(-11, 400, -805));
			midArc.Add(new Vector3(-40, 400, -805));
			
			List<Vector3> lowArc = null;
			
			lowArc = new List<Vector3>();
			lowArc.Add(new Vector3(5, -200, -770));
			lowArc.Add(new Vector3(19, -200, -790));
			lowArc.Add(new Vector3(-11, -200, -790));
			lowArc.Add(new Vector3(38, -200, -810));
			lowArc.Add(new Vector3(5, -200, -810));
			lowArc.Add(new Vector3(-25, -200, -810));
			lowArc.Add(new Vector3(58, -200, -830));
			lowArc.Add(new Vector3(23, -200, -830));
			lowArc.Add(new Vector3(-11, -200, -830));
			lowArc.Add(new Vector3(-40, -200, -830));
			
			// The append order fixes the block layout that RunAI and RemoveFromPowerArrayAI both
			// index into.
			midArc.AddRange(highArc);
			midArc.AddRange(lowArc);
			powerArray = midArc;
		}
		else if(cups == 6)
		{
			List<Vector3> highArc = null;
			List<Vector3> midArc = null;
			
			highArc = new List<Vector3>();
			
			highArc.Add(new Vector3(+5f, 780f, -430));
			highArc.Add(new Vector3(+12.5f, 780, -448));
			highArc.Add(new Vector3(-2.5f, 780, -448));
			highArc.Add(new Vector3(+20f, 780, 	-466));
			highArc.Add(new Vector3(+5f, 780, -466));
			highArc.Add(new Vector3(-10f, 780, -466));
			
			midArc = new List<Vector3>();
			midArc.Add(new Vector3(5, 400, -745));
			midArc.Add(new Vector3(19, 400, -780));
			midArc.Add(new Vector3(-11, 400, -780));
			midArc.Add(new Vector3(38, 400, -805));
			midArc.Add(new Vector3(5, 400, -805));
			midArc.Add(new Vector3(-25, 400, -805));
			
			List<Vector3> lowArc = null;
			
			lowArc = new List<Vector3>();
			lowArc.Add(new Vector3(5, -200, -790));
			lowArc.Add(new Vector3(19, -200, -810));
			lowArc.Add(new Vector3(-11, -200, -810));
			lowArc.Add(new Vector3(38, -200, -830));
			lowArc.Add(new Vector3(5, -200, -830));
			lowArc.Add(new Vector3(-25, -200, -830));
			
			midArc.AddRange(highArc);
			midArc.AddRange(lowArc);
			powerArray = midArc;
		}
		else if(cups == 4)
		{
			List<Vector3> highArc = null;
			List<Vector3> midArc = null;
			
			highArc = new List<Vector3>();
			
			highArc.Add(new Vector3(+5f, 780f, -430));
			highArc.Add(new Vector3(+12.5f, 780, -448));
			highArc.Add(new Vector3(-2.5f, 780, -448));
			highArc.Add(new Vector3(+5f, 780, -466));
			
			midArc = new List<Vector3>();
			midArc.Add(new Vector3(5, 400, -745));
			midArc.Add(new Vector3(19, 400, -780));
			midArc.Add(new Vector3(-11, 400, -780));
			midArc.Add(new Vector3(5, 400, -805));
			
			List<Vector3> lowArc = null;
			
			lowArc = new List<Vector3>();
			lowArc.Add(new Vector3(5, -200, -790));
			lowArc.Add(new Vector3(19, -200, -810));
			lowArc.Add(new Vector3(-11, -200, -810));
			lowArc.Add(new Vector3(5, -200, -830));
			
			midArc.AddRange(highArc);
			midArc.AddRange(lowArc);
			powerArray = midArc;
		}
		else if(cups == 3)
		{
			List<Vector3> highArc = null;
			List<Vector3> midArc = null;
			List<Vector3> lowArc = null;
			
			highArc = new List<Vector3>();
			highArc.Add(new Vector3(+5f, 780f, -448));
			highArc.Add(new Vector3(+12.5f, 780, -466));
			highArc.Add(new Vector3(-2.5f, 780, -466));
			
			midArc = new List<Vector3>();
			midArc.Add(new Vector3(5, 400, -780));
			midArc.Add(new Vector3(19, 400, -805));
			midArc.Add(new Vector3(-11, 400, -805));
			
			lowArc = new List<Vector3>();
			lowArc.Add(new Vector3(5, -200, -790));
			lowArc.Add(new Vector3(19, -200, -810));
			lowArc.Add(new Vector3(-11, -200, -810));
			
			midArc.AddRange(highArc);
			midArc.AddRange(lowArc);
			powerArray = midArc;
		}
		else if(cups == 2)
		{
			List<Vector3> highArc = null;
			List<Vector3> midArc = null;
			List<Vector3> lowArc = null;
			
			highArc = new List<Vector3>();
			highArc.Add(new Vector3(5, 780, -435));
			highArc.Add(new Vector3(5, 780, -466));
			
			midArc = new List<Vector3>();
			midArc.Add(new Vector3(5, 400, -765));
			midArc.Add(new Vector3(5, 400, -805));
			
			lowArc = new List<Vector3>();
			lowArc.Add(new Vector3(5, -200, -795));
			lowArc.Add(new Vector3(5, -200, -830));
			
			midArc.AddRange(highArc);
			midArc.AddRange(lowArc);
			powerArray = midArc;
		}
		else
		{
			powerArray = null;
		}
		
		return powerArray;
	}
	
	public override void SetReracks (int numReracks)
	{
		base.SetReracks(numReracks);
		
		// Stored beside the base call.
		maxReracksAI = numReracks;
	}
	
	public virtual void RemoveOpponentCupAI()
	{
		if(canRemoveOpponentCup)
		{
		    Debug.Log("hi");
			GameObject[] cups = null;
			
			// Check which cups AI should attempt to remove
			if(isOnLeftSideOfTable)
				cups = GameObject.FindGameObjectsWithTag("RightSideCup");
			else
				cups = GameObject.FindGameObjectsWithTag("LeftSideCup");
			
			// Sort cups by name
			for(int h = 0; h < cups.Length; h++)
			{		
				for(int k = 0; k < cups.Length; k++)
				{
					string x = cups[h].name;
					string z = cups[k].name;
					if(string.Compare(z, x) < 0 && h < k)
					{
						GameObject tempGO = null;
						tempGO = cups[h];
						cups[h] = cups[k];
						cups[k] = tempGO;
					}
				}
			}
								
			// Walks from the highest name down and sinks only the first cup still standing.
			for(int i = cups.Length - 1; i >= 0; i--) //go through all cups
			{
				CupController cc = null;
				GameObject cup = null;
				cup = cups[i];
				cc = cup.GetComponentInChildren(typeof(CupController)) as CupController;
				if(!cc.IsSank()) //check if the cup is alive 
				{
					GameObject ownerObj = null;
					Player opponent = null;
					cc.Sink(); //kill the cup
					ownerObj = cc.GetOwnerObj();
					opponent = ownerObj.GetComponent(typeof(Player)) as Player;
					// Updates both sides: the opponent loses the cup and this player is credited
					// through the one-argument SankCup, so myLastCupSank is left untouched.
					opponent.LostCup();
					SankCup(false);
					// Prunes this cup right away, since this path does not set myLastCupSank for
					// RunAI to handle.
					RemoveFromPowerArrayAI(cc.gameObject);
					break;
				}
			}
		}
		// Cleared whether or not a cup was found, so each grant removes at most one cup.
		canRemoveOpponentCup = false;
	}
	
	public virtual int GetAIDifficulty ()
	{
		return intelligenceAI;
	}

	public override void SankCup(bool wasFromThrow, GameObject cup)
	{
		// Runs the one-argument overload, then stores the cup for the next RunAI turn to prune.
		SankCup(wasFromThrow);
		myLastCupSank = cup;
	}
}
