using System;

using UnityEngine;

/*
	This script lets you activate or deactivate gameobjects while you are playing a given scene
	*/
[System.Serializable]
[AddComponentMenu("Scripts/Graphics/Culling By Game State")]
public class RenderWhilePlaying : MonoBehaviour, ReceiveGameStates
{
	public String[] statesToRender;
	//Game States (What the CurrentState passes):
	//MainMenu Garage Lobby Locals Coach Playoffs Playing Pause GameOver
	public virtual void  SetGameState(String currentState, String lastState)
	{
		// Renderers are hidden unless the current state appears in statesToRender; an empty list
		// hides them in every state.
		bool use = false;

		for(int i = 0, l = statesToRender.Length; i < l; i++) {
			if(statesToRender[i] == currentState) {
				use = true;
			}
		}

		//we want to set the effect in all the child objects
		Component[] all = GetComponentsInChildren(typeof(Renderer));
		for(int j = 0, m = all.Length; j < m; j++) {
			((Renderer)all[j]).enabled = use;
		}
	}
}
