using UnityEngine;

/// <summary>
/// Moves this object node to node, by transform lerp or, with a Rigidbody, by setting its velocity.
/// </summary>
[System.Serializable]

public class PathFollower : MonoBehaviour {

	public PathNodeController node;
	public float speed = 100;
	private float time;
	private Vector3 startPosition;
	private Quaternion startRotation;
	private float distance;
	private float angle;

	private PathNodeController startNode;
	
	public virtual void  Awake (){
		// With distance 1 the first lerp factor is speed*speed, so at speed 100 the first Update
		// reaches the first target and moves on.
		time = 1 * speed;
		distance = 1;
		angle = 1;
		
		//If we have a start node set our current position based on that note
		if (node != null) {
			transform.position = node.gameObject.transform.position;
			transform.rotation = node.gameObject.transform.rotation;
		}
		
		//assign the starting node
		startNode = node;
		//Get the next node
		if (node != null)
			node = node.nextNode;
		//get the start position
		startPosition = transform.position;
		//get the start facing
		startRotation = transform.rotation;
	}
	
	/// <summary>
	/// Lerp factor is time * speed / distance, clamped by Lerp; distance 10 at speed 2 arrives
	/// after 5 seconds.
	/// </summary>
	public virtual void  Update (){
		// Nodes at the same spot give distance 0, which would divide by zero.
		if (distance == 0)
			distance = 1;
		if (angle == 0)
			angle = 1;
		
		//if this object doesn't have a rigidbody move it some other way
		if (GetComponent<Rigidbody>() == null) {
			//Check to make sure we have a node and a gameobject
			if (node != null && node.gameObject != null && startPosition != null && startRotation != null){
				//lerp to change the position
				transform.position = Vector3.Lerp(startPosition, node.gameObject.transform.position, time / distance * speed);

				//lerp to change the rotation
				transform.rotation = Quaternion.Lerp(startRotation, node.gameObject.transform.rotation, time / distance * speed);

				//Increment the time that has been passed
				time = time + Time.deltaTime;

				//if we are done moving set the next node
				if ((time / distance * speed) >= 1)
					SetNextNode(node.nextNode);
			}

		} else if (node != null && node.gameObject != null) { //Else we are moving the object with a rigidbody
			//Do the same lerp to determin the next position
			Vector3 currentPosition = Vector3.Lerp(startPosition, node.gameObject.transform.position, time / distance * speed);

			//Do the same lerp but then have the time look ahead
			Vector3 nextPosition = Vector3.Lerp(	startPosition, node.gameObject.transform.position, 
				(time + Time.deltaTime) / distance * speed);

			//set the velocity which will guide the physics engine
			GetComponent<Rigidbody>().velocity = nextPosition - currentPosition;

			//Increment the time that has been passed
			time = time + Time.deltaTime;

			//if we are done moving set the next node
			if ((time / distance * speed) >= 1)
				SetNextNode(node.nextNode);
		}
	}
	
	//Will move this object to the next node, respecting the node's teleport setting
	public virtual void  SetNextNode ( PathNodeController nd ){
		// Null still goes through the overload so time resets and the node clears.
		if (nd != null)
			SetNextNode(nd, nd.shouldTeleportToMe);
		else
			SetNextNode(nd, false);
	}
	
	//Will move the object to the node specified
	public virtual void  SetNextNode ( PathNodeController nd ,   bool teleport  ){
		time = 0;
		if (nd != null) {
			node = nd;

			//If this node wants us to teleport to it then do so and over ride the teleport flag
			if (node.shouldTeleportToMe) {
				// Snapping leaves a distance of zero, which Update then treats as 1.
				transform.position = node.gameObject.transform.position;
				transform.rotation = node.gameObject.transform.rotation;
			}

			//reset the position for lerping
			startPosition = transform.position;

			//reset the facing for lerping
			startRotation = transform.rotation;

			//set the distance to the next node
			distance = Vector3.Distance(startPosition, node.gameObject.transform.position);

			//set the angle difference between the current facing to the next nodes facing
			angle = Quaternion.Angle(startRotation, node.gameObject.transform.rotation);
		} else {
			// Without a node Update stops moving the object.
			node = null;
		}
	}
	
	public virtual PathNodeController GetCurrentNode (){
		return node;
	}
	
	public virtual PathNodeController GetStartNode (){
		return startNode;
	}
	
	public virtual void  SetSpeed ( float sp  ){
		speed = sp;
	}
}
