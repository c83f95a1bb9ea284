/*
 * Spins the object about Y, one full turn every rotateTime seconds, keeping its X and Z angles;
 * time wraps to 0 at the end of each turn.
 */
using UnityEngine;


[System.Serializable]
public class Rotator : MonoBehaviour
{
	public virtual void Update()
	{
		float angleY = Mathf.Lerp(0,360,time/rotateTime);
		Quaternion rot = transform.rotation;
		Vector3 euler = rot.eulerAngles;
		euler.y = angleY;
		rot.eulerAngles = euler;
		
		transform.rotation = rot;

		time+=Time.deltaTime;
		if(time >= rotateTime)
		{
			time = 0;
		}
	}
	
		
	private float time;
	
		
	private float rotateTime = 20;
}
