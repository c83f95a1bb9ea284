/*
 * Runs a timed splash sequence: Start launches a coroutine that loads one texture per call, waits
 * timeToWait seconds, then reschedules itself until every name is used. It then switches the menu
 * controller to "Splash". OnGUI is gated by the draw flag, which OnEnable resets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
[AddComponentMenu("Scripts/Menus/SubClasses/Splash")]

public class MenuStartup : MyMenu
{

//private properties
	private bool draw;
	private float timeToWait;
	private string[] images;
	
	private int currentImage;
	private Texture currentImageTexture;
	
	public MenuStartup(){
		draw = true;
		timeToWait = 5;
		images = new string[]{};
		
	}
//Standard Events
	public override void Awake() { base.Awake(); }
	
	public virtual void Start () {
		StartCoroutine(NextImage(0)); 
	}


//public methods

	public virtual IEnumerator NextImage(float time){
		yield return new WaitForSeconds(time);
		if(currentImage < images.Length){
			// The base name gets the controller's resolution index appended, e.g. "logo" with
			// index 2 loads "logo2".
			var imageToLoad=images[currentImage]+menuController.GetResolutionIndex().ToString();
			Debug.Log("LOADED:"+imageToLoad);
			currentImageTexture = Resources.Load(imageToLoad,typeof(Texture)) as Texture;
			currentImage++;
			StartCoroutine(NextImage(timeToWait));
		}
		else {
			draw = false;
			menuController.SetMenu("Splash");
		}
	}
	
	public override void OnGUI () {
		base.OnGUI ();
		if(!draw) return;
		if(currentImageTexture != null){
		}
	}

	public override void OnEnable () {
		base.OnEnable ();
		draw = true;
	}
		
	public override void Main () {}
	
}
