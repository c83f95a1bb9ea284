using System;

using UnityEngine;

[System.Serializable]
[AddComponentMenu("Scripts/Graphics/MeshQualityManager")]
public class MeshQualityController : MonoBehaviour, ReceiveQualityStates
{
	/**
	cup mesh quality:
	pointy + patterned (3)
	pnt + psmooth (2)
	point no pattern (1)
	square patterned (0)
	**/
	public String[] meshes;
	public int disableAt;
	private int currentState;

	public virtual void  SetQuality(int state)
	{
		Renderer r = GetComponentInChildren(typeof(Renderer)) as Renderer;
		// disableAt is inclusive, and the renderer is turned off without swapping the mesh.
		if(state <= disableAt) {
			if(r != null)r.enabled = false;//this helps reduce load when level is very low.
		} else if(r != null && state < meshes.Length) {
			r.enabled = true;
			MeshFilter m = GetComponentInChildren(typeof(MeshFilter)) as MeshFilter;
			m.mesh = Resources.Load(meshes[state], typeof(Mesh)) as Mesh;
			// The mesh and the material are loaded under the same resource name for each state.
			r.material = Resources.Load(meshes[state], typeof(Material)) as Material;
		}
		currentState = state;
	}

	public virtual bool CanEnableRenderer()
	{
		return currentState > disableAt;
	}
}
