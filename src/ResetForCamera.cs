using System;

using UnityEngine;

// helper script to reset variables when replay ends
[System.Serializable]
public class ResetForCamera : MonoBehaviour
{
	//put this on the opponent(rolled upside down) and the opponent's reflection
	private Vector3 atStartOriginalPosition;
	private Vector3 atStartOriginalLocalPosition;
	private Quaternion atStartOriginalRotation;
	private Vector3 atStartOriginalScale;
	public virtual void  Awake()
	{
		atStartOriginalScale = transform.localScale;
		// The parent's world position is saved too, since the replay may move the parent as well
		// as this object.
		if(transform.parent != null) atStartOriginalPosition = transform.parent.transform.position;
		atStartOriginalLocalPosition = transform.localPosition;
		atStartOriginalRotation = transform.rotation;
	}

	/// <summary>
	/// Restores the state saved in Awake and turns renderers back on, because the replay may have
	/// hidden this object or its parent.
	/// </summary>
	public virtual void  Reset()
	{
		//make sure we turn the renderer back on
		transform.localScale = atStartOriginalScale;
		if(GetComponent<Renderer>() != null) GetComponent<Renderer>().enabled = true;
		if(transform.parent != null) {
			// The parent goes back first so that the local position set below is measured from the
			// restored parent.
			transform.parent.transform.position = atStartOriginalPosition;
			if(transform.parent.GetComponent<Renderer>() != null) transform.parent.GetComponent<Renderer>().enabled = true;
		}
		transform.localPosition = atStartOriginalLocalPosition;
		transform.rotation = atStartOriginalRotation;
	}
}
