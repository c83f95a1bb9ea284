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
		// Any value other than all, left or right leaves str null, and then the load below has no
		// resource to find.
		String str = null;
		if(useMesh.ToLower() == "all") {
			str = "basementALL";
		}
		if(useMesh.ToLower() == "left") {
			str = "basementLEFT";
		}
		if(useMesh.ToLower() == "right") {
			str = "basementRIGHT";
		}
		MeshFilter m = GetComponentInChildren(typeof(MeshFilter)) as MeshFilter;
		m.mesh = Resources.Load(str, typeof(Mesh)) as Mesh;
	}
}
