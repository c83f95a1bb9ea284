/*
 * One path point linking to the next node; hides its renderer on Awake and flags whether followers
 * should jump here.
 */
using UnityEngine;

[System.Serializable]

public class PathNodeController : MonoBehaviour {

	public PathNodeController nextNode;
	public bool shouldTeleportToMe = false;
	
	public virtual void  Awake (){
		GetComponent<Renderer>().enabled = false;
	}
	
	public virtual PathNodeController GetNextNode (){
		return nextNode;
	}
	
	public virtual bool  ShouldTeleportToMe (){
		return shouldTeleportToMe;
	}
}
