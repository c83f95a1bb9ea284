/*
 * Turns this object's Light off when the received quality state is at or below disableAt, and on
 * above it.
 */
using System;

using UnityEngine;

[System.Serializable]
[AddComponentMenu("Scripts/Graphics/LightQualityController")]
public class LightQualityController : MonoBehaviour, ReceiveQualityStates
{
	public int disableAt;

	public virtual void  SetQuality(int state)
	{
		if(state <= disableAt) GetComponent<Light>().enabled = false; else GetComponent<Light>().enabled = true;
	}
}
