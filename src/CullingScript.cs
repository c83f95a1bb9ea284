using System;

using UnityEngine;

/*
	This script lets you activate or deactivate gameobjects while you are playing a given scene
	*/
[System.Serializable]
[AddComponentMenu("Scripts/Graphics/Culling By Nodes")]
public class CullingScript : MonoBehaviour
{
	public String turnOnAt;
	public String turnOffAt;
	public PathFollower pathFollower;

	// Update is called once per frame
	public virtual void  Update()
	{
		// Only an exact match of the node's name with turnOffAt or turnOnAt changes visibility;
		// any other node keeps the current state.
		if(pathFollower.GetCurrentNode() != null) {
			if(pathFollower.GetCurrentNode().gameObject.name == turnOffAt) {
				SetRenderer(false);
			} else if(pathFollower.GetCurrentNode().gameObject.name == turnOnAt) {
				SetRenderer(true);
			}
		}
	}

	public virtual void  SetRenderer(bool use)
	{
		MeshQualityController meshQuality = GetComponentInChildren(typeof(MeshQualityController)) as MeshQualityController;
		//we want to set the effect in all the child objects
		if(meshQuality == null || meshQuality.CanEnableRenderer()) {
			Component[] all = GetComponentsInChildren(typeof(Renderer));
			for(int i = 0, l = all.Length; i < l; i++) {
				((Renderer)all[i]).enabled = use;
			}
		}
	}
}
