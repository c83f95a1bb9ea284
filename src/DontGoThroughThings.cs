using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps a fast ball from passing through a collider between two physics steps: each step it
/// casts from the last position to the new one, and where that crosses a solid collider it puts
/// the ball back at the contact, so the contact registers.
/// </summary>
[System.Serializable]
public class DontGoThroughThings : MonoBehaviour {
	private bool hasLastPosition = false;
	private Vector3 lastPosition;

	/// <summary>
	/// Forgets the last position, so a ball placed for a new throw is not pulled back along the jump.
	/// </summary>
	public virtual void Reset(){
		hasLastPosition = false;
	}

	public virtual void FixedUpdate(){
		Vector3 position = transform.position;
		Vector3 from = lastPosition;
		RaycastHit hit;
		// Triggers on the way (a cup's beer) are passed; the first solid collider stops the ball.
		for(int i = 0; hasLastPosition && i < 4 && Physics.Linecast(from, position, out hit); i++){
			if(!hit.collider.isTrigger){
				if(Vector3.Distance(hit.point, lastPosition) > 0.001f)
					transform.position = hit.point;
				break;
			}
			from = hit.point + (position - lastPosition) * 0.001f;
		}
		lastPosition = transform.position;
		hasLastPosition = true;
	}
}
