/*
 * Computes where a GUI rectangle should be drawn while it slides onto the screen. Each helper
 * builds a start rectangle just outside one screen edge, the same size as the target, and
 * interpolates its position toward the target. The Move variants interpolate linearly. The Sine
 * variants first ease the progress value so motion starts and ends slowly. Progress is a 0 to 1
 * fraction, such as MyMenu's animationFrame.
 */
using UnityEngine;

public class MyAnimations
{
	static public Rect MoveInFromLeft(Rect moveMe, float time)
	{
		// Starting at x = -width puts the right edge exactly on the left side of the screen.
		Rect from = new Rect(0 - moveMe.width, moveMe.y, moveMe.width, moveMe.height);
		return Move(from, moveMe, time); 
	}

	static public Rect MoveInFromRight(Rect moveMe, float time)
	{
		// Starting at x = Screen.width puts the left edge exactly on the right side of the screen.
		Rect from = new Rect(Screen.width, moveMe.y, moveMe.width, moveMe.height);
		return Move(from, moveMe, time); 
	}

	static public Rect MoveInFromTop(Rect moveMe, float time)
	{
		Rect from = new Rect(moveMe.x, 0 - moveMe.height, moveMe.width, moveMe.height);
		return Move(from, moveMe, time); 
	}

	static public Rect MoveInFromBottom(Rect moveMe, float time)
	{
		Rect from = new Rect(moveMe.x, Screen.height, moveMe.width, moveMe.height);
		return Move(from, moveMe, time); 
	}

	static public Rect MoveInFromLeft(Rect moveMe, float time, float delay)
	{
		Rect from = new Rect(0 - moveMe.width, moveMe.y, moveMe.width, moveMe.height);
		return Move(from, moveMe, time); 
	}
	static public Rect MoveInFromRight(Rect moveMe, float time, float delay)
	{
		Rect from = new Rect(Screen.width, moveMe.y, moveMe.width, moveMe.height);
		return Move(from, moveMe, time); 
	}

	static public Rect MoveInFromTop(Rect moveMe, float time, float delay)
	{
		Rect from = new Rect(moveMe.x, 0 - moveMe.height, moveMe.width, moveMe.height);
		return Move(from, moveMe, time); 
	}

	static public Rect MoveInFromBottom(Rect moveMe, float time, float delay)
	{
		Rect from = new Rect(moveMe.x, Screen.height, moveMe.width, moveMe.height);
		return Move(from, moveMe, time); 
	}

	/// <summary>
	/// Only x and y are interpolated; the size always comes from the target. Vector3.Lerp clamps
	/// time to 0 to 1, so values outside that range stop at the start or target position.
	/// </summary>
	static public Rect Move(Rect from, Rect to, float time)
	{
		Vector3 f = new Vector3(from.x, from.y, 0f);
		Vector3 t = new Vector3(to.x, to.y, 0f);
		Vector3 next = Vector3.Lerp(f, t, time);
		return new Rect(next.x, next.y, to.width, to.height); 
	}

	static public Rect SineInFromLeft(Rect moveMe, float time)
	{
		Rect from = new Rect(0 - moveMe.width, moveMe.y, moveMe.width, moveMe.height);
		return SineMove(from, moveMe, time); 
	}

	static public Rect SineInFromRight(Rect moveMe, float time)
	{
		Rect from = new Rect(Screen.width, moveMe.y, moveMe.width, moveMe.height);
		return SineMove(from, moveMe, time); 
	}

	static public Rect SineInFromTop(Rect moveMe, float time)
	{
		Rect from = new Rect(moveMe.x, 0 - moveMe.height, moveMe.width, moveMe.height);
		return SineMove(from, moveMe, time); 
	}

	static public Rect SineInFromBottom(Rect moveMe, float time)
	{
		Rect from = new Rect(moveMe.x, Screen.height, moveMe.width, moveMe.height);
		return SineMove(from, moveMe, time); 
	}

	static public Rect SineInFromLeft(Rect moveMe, float time, float delay)
	{
		Rect from = new Rect(0 - moveMe.width, moveMe.y, moveMe.width, moveMe.height);
		return SineMove(from, moveMe, time); 
	}
	static public Rect SineInFromRight(Rect moveMe, float time, float delay)
	{
		Rect from = new Rect(Screen.width, moveMe.y, moveMe.width, moveMe.height);
		return SineMove(from, moveMe, time); 
	}

	static public Rect SineInFromTop(Rect moveMe, float time, float delay)
	{
		Rect from = new Rect(moveMe.x, 0 - moveMe.height, moveMe.width, moveMe.height);
		return SineMove(from, moveMe, time); 
	}

	static public Rect SineInFromBottom(Rect moveMe, float time, float delay)
	{
		Rect from = new Rect(moveMe.x, Screen.height, moveMe.width, moveMe.height);
		return SineMove(from, moveMe, time); 
	}

	static public Rect SineMove(Rect from, Rect to, float time)
	{
		// Cosine easing maps 0 to 0, 0.25 to about 0.146, 0.5 to 0.5 and 1 to 1, slow at both ends
		// and fastest in the middle.
		float modifier = (1f-Mathf.Cos(time*Mathf.PI))/2f;
		return Move(from, to, modifier);
	}
}
