using UnityEngine;
using System.Collections;

[System.Serializable]
public class CupController : MonoBehaviour {

	// Cup owner
	private GameObject ownerObj;
	
	// Player right side - cup positions
	private Vector3 originalLocalPosition;
	private Quaternion originalRotation;
	private Vector3 originalScale;

	// Speeds used for flipping cups
	private Vector3 speed;

	// Bools to control a cup which is NOT inside a game piece
	private bool isSank;				// is the cup sank?
	private bool doneSinking;			// either done sinking or not
	
	/// <summary>
	/// Cups at z = 0 get no owner here and need SetOwner before Sink.
	/// </summary>
	public virtual void Awake () {

		// Cup - information from the player game object
		if (this.transform.position.z > 0)
			ownerObj = GameObject.Find ("LeftPlayer1");

		else if (this.transform.position.z < 0)
			ownerObj = GameObject.Find ("RightPlayer1");

		// Original Cup settings
		originalScale	= transform.localScale;		
		originalLocalPosition	= transform.localPosition;	
		originalRotation	= transform.rotation;		
	}
	
	/// <summary>
	/// Assumes the cup has a parent carrying a CupMeshQualityController; the mesh lookup does not
	/// check for null.
	/// </summary>
	public virtual void Reset (){

		enabled	= true;
		
		transform.localScale	= originalScale;
		transform.localPosition	= originalLocalPosition;
		
		// NOTE: Fix bug, 1) if in stacked position (cup parent) with original rotation, then drink,
		// 2) Then, wait for end game, 3) restart and see orig. rotation.
		if (transform.parent!= null)
			transform.parent.rotation	= originalRotation;

		// Recalculate appearance
		CupMeshQualityController cupMesh = transform.parent.GetComponent (typeof (CupMeshQualityController)) as CupMeshQualityController;
		cupMesh.UpdateMesh (false);

		// Cup sinking
		isSank	= false;
		doneSinking	= false;
	}
	
	public virtual GameObject GetOwnerObj () {
	
		return ownerObj;
	}
	
	public virtual bool IsSank () {
	
		return isSank;
	}
	
	public virtual void  Sink (){
		
		// Cup - start sinking
		isSank	= true;

		// Save the current local position for 'Reset'
		originalLocalPosition	= transform.localPosition;
		
		// Define player
		Player player	= ownerObj.GetComponent (typeof (Player)) as Player;
		
		// Drink options: stack || stack || toss previous
		if ( player.GetBloodAlcoholContent() < 0.08f )
			Stack (Random.Range (0,5));
		// At 0.08 or above, each sink has an even chance of stacking or being tossed; below it,
		// the cup is always stacked.
		if ( player.GetBloodAlcoholContent() >= 0.08f ){
			// Random.Range with ints excludes the upper bound, so decision is 0 or 1 and cupRow in
			// Stack is 0 to 4.
			int decision	= Random.Range (0,2);
			if (decision == 0)
				Stack (Random.Range (0,5));
			else
				Toss (player.GetCupsLeft ());
		}
		
		// Update cup mesh based on the current alcohol content
		CupMeshQualityController cupMesh = transform.parent.GetComponent (typeof (CupMeshQualityController)) as CupMeshQualityController;
		cupMesh.UpdateMesh (true);

		// Cleared by Reset, which also re-enables the component.
		doneSinking	= true;
		enabled	= false;
	}
	
	public virtual void  Toss ( int cupRow ){
		
		// Preview cup's rotation
		transform.parent.Rotate ( 85, Random.Range (0, 360), 0);
		
		// Preview position of cup
		transform.parent.position = new Vector3 (Random.Range (4.5f, 9.0f), -8.3f, 17-1.5f*cupRow);
		
		// Set the other player preview if applicable
		if (ownerObj.name == "RightPlayer1") {
			// The right player's side is mirrored through the origin in x and z, so a toss at x 6,
			// z 14 lands at x -6, z -14.
			Vector3 tossedPosition = transform.parent.position;
			tossedPosition.z *= -1;
			tossedPosition.x *= -1;
			transform.parent.position = tossedPosition;
		}
	}
	
	public virtual void  Stack ( int cupRow ){
		
		// Player's cup info
		Player player	= ownerObj.GetComponent (typeof (Player)) as Player;
		// Read before StackCupAt, so the first cup in a row sits at offset zero.
		int numOfCupsStackedAt   = player.GetNumOfCupsStackedAt(cupRow); // how many cups are stacked at row y?
		
		// Stack the cup
		Vector3	stackedCupPosition	= new Vector3 ();
		float stackX = 4.25f;
		float stackHeight = 1.6f;
		float stackZ = 14.4f;
		float yOffset = 0.25f*numOfCupsStackedAt;
		float zOffset = 2f*cupRow;
		
		// Reset rotation
		transform.parent.rotation = originalRotation;
		
		// Each cup already in the row raises the stack by 0.25, and
		// each row moves it 2 along z toward the middle: row 2 gives z 10.4 on the left and -10.4
		// on the right.
		if (ownerObj.name == "RightPlayer1") {
			stackX *= -1;		// when facing left use neg
			stackZ *= -1;
			stackHeight += yOffset;
			stackZ += zOffset;
		}
		else {
			stackHeight += yOffset;
			stackZ -= zOffset;
		}
		
		stackedCupPosition = new Vector3 (stackX, stackHeight, stackZ); 
		
		transform.parent.position	= stackedCupPosition;
		
		// Player - let it know an additional cup has been stacked in a particular row
		player.StackCupAt ( cupRow );
	}
	
	public virtual void  SetOwner ( GameObject owner  ){
		ownerObj   = owner;
	}

}
