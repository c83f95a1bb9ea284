using System;

using UnityEngine;

[System.Serializable]
public class BasementMeshController : MonoBehaviour
{
	private Player player;
	private GameRules gameRules;
	public virtual void  Awake()
	{
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
	}

	public virtual void  Update()
	{
		// Polled every frame: the thrower decides which half of the basement is shown, and the
		// whole basement is shown when there is no thrower.
		player = gameRules.GetThrower();
		//if in game
		if(player != null) {
			// The mesh for the opposite side is shown, so a player on the left gets the RIGHT
			// mesh.
			if(player.IsOnLeftSideOfTable()) {
				SetMesh("RIGHT");
			} else {
				SetMesh("LEFT");
			}
		} else {
			SetMesh("ALL");
		}
	}

	public virtual void  SetMesh(String useMesh)
	{
		// Any value other than all, left or right leaves meshName null, and then the load below has no
		// resource to find.
		String meshName = null;
		if(useMesh.ToLower() == "all") {
			meshName = "basementALL";
		}
		if(useMesh.ToLower() == "left") {
			meshName = "basementLEFT";
		}
		if(useMesh.ToLower() == "right") {
			meshName = "basementRIGHT";
		}
		MeshFilter meshFilter = GetComponentInChildren(typeof(MeshFilter)) as MeshFilter;
		meshFilter.mesh = Resources.Load(meshName, typeof(Mesh)) as Mesh;
	}
}
