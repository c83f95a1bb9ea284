using System;

using UnityEngine;

[System.Serializable]
[AddComponentMenu("Scripts/Graphics/CupMeshQualityManager")]
public class CupMeshQualityController : MonoBehaviour, ReceiveQualityStates
{
	/**
	cup mesh quality:
	pointy + patterned (3)
	pnt + psmooth (2)
	point no pattern (1)
	square patterned (0)
	**/
	public String[] meshesFilled;
	public String[] meshesEmpty;
	public int disableEmptyCupAt;
	public CupController cup;
	private int currentState;

	public virtual void  UpdateMesh(bool isSank)
	{
		if(!isSank) {
			SetCupQuality(meshesFilled, currentState, false);
		} else {
			SetCupQuality(meshesEmpty, currentState, true);
		}
	}

	public virtual void  SetQuality(int state)
	{
		if(!cup.IsSank()) {
			SetCupQuality(meshesFilled, state, false);
		} else if(cup.IsSank()) {
			SetCupQuality(meshesEmpty, state, true);
		}
		currentState = state;
	}

	public virtual void  SetCupQuality(String[] meshes, int state, bool canDisable)
	{
		Renderer r = GetComponentInChildren(typeof(Renderer)) as Renderer;
		// Only sunk (empty) cups are hidden at low quality; filled cups always stay visible.
		if(state <= disableEmptyCupAt && canDisable != false) {
			if(r != null)r.enabled = false;//this helps reduce load when level is very low.
		} else if(r != null && state < meshes.Length) {
			r.enabled = true;
			MeshFilter m = GetComponentInChildren(typeof(MeshFilter)) as MeshFilter;
			m.mesh = Resources.Load(meshes[state], typeof(Mesh)) as Mesh;
		}
		currentState = state;
	}

	public virtual bool CanEnableRenderer()
	{
		// Filled cups always may be re-enabled by culling; sunk cups only above the disable threshold.
		return !cup.IsSank() || currentState > disableEmptyCupAt;
	}
}
