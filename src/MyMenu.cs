/*
 * Shared base for animated menus. Each menu starts disabled and is shown or hidden with
 * SetEnabled. OnGUI then advances a real-time timer and exposes the progress as animationFrame,
 * which subclasses pass to MyAnimations after calling base.OnGUI. The dirty flag and useValues let
 * a caller detect a menu that was shown and then left, and collect its settings through GetValues.
 */
using UnityEngine;
using System.Collections;

public class MyMenu : Menu {
	protected float animationFrame = 0f;
	/// <summary>
	/// Seconds between consecutive OnGUI calls, taken from real time so the animation still runs
	/// when the game time scale changes.
	/// </summary>
	private float animationDeltaTime = 0f;
	/// <summary>
	/// Length of the slide in seconds; animateTimer is kept between 0 and this value.
	/// </summary>
	private float animateTime = 1f;
	private float animateTimer = 0f;
	private float lastRealtimeSinceStartup = 0f;
	/// <summary>
	/// Starts false, so an initial SetEnabled(false) changes nothing apart from stopping
	/// coroutines.
	/// </summary>
	private bool lastSetEnabled = false;
	private bool isAnimatingIn = true;
	protected bool useValues = false;
	protected string menuStateToDrawOn = "";
	public string message = "";
	protected MenuData menuData;
	protected MenuController menuController;
	protected DataController dataController;
	protected Rect[] genericTitle = new Rect[]{new Rect(7.5f, 7.5f, 225f, 37.5f),new Rect(10f, 10f, 300f, 50f),new Rect(12.5f, 12.5f, 375f, 62.5f), new Rect(18f, 18f, 562f, 93f), new Rect(18f, 18f, 562f, 93f), new Rect(18f, 18f, 562f, 93f)};
	protected Rect[] genericBack = new Rect[]{new Rect(7.5f, 202.5f, 96f, 48f),new Rect(10f, 270f, 120f, 60f),new Rect(12.5f, 337.5f, 160f, 80f),new Rect(10f, 520f, 186f, 80f),new Rect(10f, 540f, 186f, 80f), new Rect(10f, 540f, 186f, 80f)};
	protected Rect[] genericForward = new Rect[]{new Rect(90f, 202.5f, 96f, 48f),new Rect(150f, 270f, 160f, 60f),new Rect(150f, 337.5f, 160f, 80f),new Rect(390f, 520f, 213f, 80f),new Rect(390f, 540f, 213f, 80f), new Rect(390f, 540f, 213f, 80f)};
	protected Rect[] generic1PlayerName = new Rect[]{new Rect(7.5f, 97.5f, 100f, 15f), new Rect(30f, 90f, 120f, 20f), new Rect(12.5f, 140f, 130f, 25f), new Rect(18f, 180f, 400f, 37f), new Rect(18f, 180f, 400f, 37f), new Rect(18f, 180f, 400f, 37f)};
	protected Rect[] generic1PlayerNameDesc = new Rect[]{new Rect(7.5f, 75f, 100f, 37.5f),new Rect(30f, 60f, 120f, 50f),new Rect(12.5f, 110f, 130f, 62.5f), new Rect(18f, 140f, 400f, 93f), new Rect(18f, 140f, 400f, 93f), new Rect(18f, 140f, 400f, 93f)};
	protected Rect[] generic2PlayerName = new Rect[]{new Rect(7.5f, 142.5f, 67.5f, 15f),new Rect(30f, 150f, 90f, 20f),new Rect(12.5f, 237.5f, 112.5f, 25f), new Rect(18f, 356f, 168f, 37f), new Rect(18f, 356f, 168f, 37f), new Rect(18f, 356f, 168f, 37f)};
	protected Rect[] generic2PlayerNameDesc = new Rect[]{new Rect(7.5f, 120f, 75f, 37.5f),new Rect(30f, 120f, 100f, 50f),new Rect(12.5f, 200f, 125f, 62.5f), new Rect(18f, 300f, 187f, 93f), new Rect(18f, 300f, 187f, 93f), new Rect(18f, 300f, 187f, 93f)};
	protected bool wasEnabled = false;
	protected bool isDirty = false;

	/// <summary>
	/// Disables the component so OnGUI does not run until SetEnabled(true), and uses the
	/// GameObject's name as the menu state this menu belongs to.
	/// </summary>
	public virtual void Awake(){
		lastRealtimeSinceStartup = Time.realtimeSinceStartup;
		enabled=false;
		useValues=true;
		menuController = GameObject.Find("MenuControl").GetComponent(typeof(MenuController)) as MenuController;
		dataController = GameObject.Find("GameControl").GetComponent(typeof(DataController)) as DataController;
		menuData = GameObject.Find("MenuData").GetComponent(typeof(MenuData)) as MenuData;
		menuStateToDrawOn = gameObject.name;
		animateTimer = 0;
	}

	public virtual void OnEnable(){
		animateTimer = 0;
		wasEnabled=true;
	}

	/// <summary>
	/// Only a disable that follows an enable since the last GetValues marks the menu dirty.
	/// </summary>
	public virtual void OnDisable(){
		animateTimer = 0;
		if(wasEnabled){
			isDirty = true;
		}

	}

	public virtual bool IsDirty(){
		return isDirty;
	}
	
	
	public virtual string GetMenuStateToDrawOn(){
		return menuStateToDrawOn; 
	} 

	/// <summary>
	/// Clears the dirty tracking; subclasses call this and then build their own table.
	/// </summary>
	public virtual Hashtable GetValues(){
		isDirty = false;
		wasEnabled = false;
		return null; 
	} 
	public virtual bool UseValues(){return useValues; }
	
	public virtual void Flush(){}

	static public void AddGameInfo(string message, bool immediate){}
	
	static public string GetNextMessage(){
		GameRules gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		return gameRules.GetNextMessage();
	}
	
	/// <summary>
	/// Animating in, the timer grows toward animateTime. Animating out, it shrinks, and the
	/// component disables itself on reaching 0. For example, with animateTime 1 and 0.3 seconds
	/// elapsed, animationFrame is 0.3.
	/// </summary>
	public virtual void OnGUI(){
		animationDeltaTime = Time.realtimeSinceStartup - lastRealtimeSinceStartup;
		if(isAnimatingIn&&animateTimer<animateTime){
			animateTimer+=animationDeltaTime;
		}else if(!isAnimatingIn&&animateTimer>0){
			animateTimer-=animationDeltaTime;
			if(animateTimer<=0){
				enabled=false;
			}
		}

		if(animateTimer>animateTime)
			animateTimer=animateTime;
		if(animateTimer<0)
			animateTimer=0;

		if(animateTime>0){
			animationFrame = animateTimer/animateTime;
			
			if(animationFrame<0)
				animationFrame=0;
			if(animationFrame>1)
				animationFrame = 1;
		}else{
			animationFrame = 1;
		}
		
		// Until the slide finishes, GUI.enabled is false, so controls drawn after base.OnGUI
		// cannot be clicked mid-animation.
		if(animationFrame<1){
			GUI.enabled = false;
		}

		// Updated on every call, because OnGUI can run several times per frame and each delta must
		// cover only the time since the previous call.
		lastRealtimeSinceStartup = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Showing enables the component and restarts from frame 0; hiding starts from frame 1 and
	/// counts down, so the component stays enabled until OnGUI finishes the slide out.
	/// </summary>
	public virtual void SetEnabled(bool use){
		if(!use)
			StopAllCoroutines();
		if(lastSetEnabled==use){
			return;
		}
		// Resetting the reference time keeps the time spent hidden out of the first delta.
		lastRealtimeSinceStartup = Time.realtimeSinceStartup;
		isAnimatingIn=use;
		if(use==true){
			enabled=use;
			animateTimer = 0;
			animationFrame = 0;
		}else{
			animateTimer = animateTime;
			animationFrame = 1;
		}
		lastSetEnabled=use;
	}

	public virtual bool IsAnimatingIn(){
		return isAnimatingIn;
	}
}
