/*
 * A menu drawn in every state. Awake looks up the game controller, the rules and the playing menu,
 * and Update, OnGUI and SetQuality add nothing to the base drawing.
 */
using UnityEngine;
using System;

[System.Serializable]
[AddComponentMenu ("Scripts/Menus/GameInfo")]
public class MenuGameInfo : MyMenu, ReceiveQualityStates
{
	public int 	qualityToStopDrawingAt;
	
	/// <summary>
	/// Six sizes, one for each value from 0 to 5; entries 0 and 2 have zero size.
	/// </summary>
	protected Rect[]			genericGameInfo = new Rect[]
    {
		new Rect(0, 0, 0, 0),
		new Rect(0, 0, 320, 20), 
		new Rect(0, 0, 0, 0), 
		new Rect(0, 0, 600, 70), 
		new Rect(0, 0, 600, 70), 
		new Rect(0, 0, 600, 70) 
	};
	
	
	private	GameController	gameController;
	private GameRules		gameRules;
	private MenuPlaying		menuPlaying;
	
	public override void Awake ( )
	{
		base.Awake();
		gameController 	= GameObject.Find("GameControl").GetComponent(typeof(GameController)) as GameController;
		gameRules		= GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		// Requires a scene object named Playing that carries a MenuPlaying component.
		menuPlaying		= GameObject.Find("Playing").GetComponent(typeof(MenuPlaying)) as MenuPlaying;
	}
	
	public virtual void Update ( )
	{ 			
	}

    public override void OnGUI ( )
	{
		base.OnGUI ();
	}
	
	public virtual void SetQuality ( int q )
	{ 	
	}

	public override string GetMenuStateToDrawOn () { return "All"; }
	public override void Main () {}
}
