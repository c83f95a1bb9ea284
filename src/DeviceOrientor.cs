/*
 * Exposes four orientation flags, all true by default; its Awake, Restart, Update and Main methods
 * have empty bodies.
 */
using UnityEngine;
using System;


[Serializable] 
public class DeviceOrientor : MonoBehaviour{
	public bool useLandscapeLeft = true;
	public bool useLandscapeRight = true;
	public bool usePortrait =true;
	public bool usePortraitUpsideDown=true;
	public void Awake() {

	}

	public void Restart() {

	}
	
	
	public void Update() {

	}

	public void Main() 
	{
		
	}
}
