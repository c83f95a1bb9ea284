using System;

using UnityEngine;

/// <summary>
/// Plain ball state with dirty tracking: Clean keeps the values, so IsDirty reports any change
/// since the last Clean.
/// </summary>
[System.Serializable]
public class SimpleBall
{
	//to be updated in extrapolation
	private bool isDone;
	private bool wasSwatted;
	private bool didBounce;
	private bool isThrown;

	//needs to change when we generate a new position
	private Vector3 position;

	//needs to change when we swat or throw
	private Vector3 forceToAdd;

	//for dirty state
	private bool lastIsDone;
	private bool lastWasSwatted;
	private bool lastDidBounce;
	private bool lastIsThrown;
	private Vector3 lastPosition;
	private Vector3 lastForceToAdd;

	/// <summary>
	/// Despite the name, this is an ordinary method and not a constructor, so a new SimpleBall
	/// keeps default field values until Ball is called.
	/// </summary>
	public virtual void Ball()
	{
		isDone = true;
		wasSwatted = false;
		didBounce = false;
		isThrown = false;
		position = Vector3.zero;
		forceToAdd = Vector3.zero;
	}

	//setters
	public virtual void SetIsDone(bool isd)
	{
		isDone = isd;
	}

	public virtual void SetWasSwatted(bool ws)
	{
		wasSwatted = ws;
	}

	public virtual void SetDidBounce(bool db)
	{
		didBounce = db;
	}

	public virtual void SetIsThrown(bool thrown)
	{
		isThrown = thrown;
	}

	public virtual void SetPosition(Vector3 pos)
	{
		position = pos;
	}

	public virtual void SetForceToAdd(Vector3 fta)
	{
		forceToAdd = fta;
	}

	//getters
	public virtual bool IsDone()
	{
		return isDone;
	}

	public virtual bool WasSwatted()
	{
		return wasSwatted;
	}

	public virtual bool DidBounce()
	{
		return didBounce;
	}

	public virtual bool IsThrown()
	{
		return isThrown;
	}

	public virtual Vector3 GetPosition()
	{
		return position;
	}

	public virtual Vector3 GetForceToAdd()
	{
		return forceToAdd;
	}

	//dirty states
	public virtual bool IsDirty()
	{
		// Vector3 != uses Unity's approximate comparison, so very small position or force changes
		// do not count as dirty.
		return lastIsDone != isDone || lastWasSwatted != wasSwatted || lastDidBounce != didBounce || lastIsThrown != isThrown || lastPosition != position || lastForceToAdd != forceToAdd;
	}

	/// <summary>
	/// Call after the change has been consumed, so the next IsDirty only reports newer changes.
	/// </summary>
	public virtual void Clean()
	{
		lastIsDone = isDone;
		lastWasSwatted = wasSwatted;
		lastDidBounce = didBounce;
		lastIsThrown = isThrown;
		lastPosition = position;
		lastForceToAdd = forceToAdd;
	}
}
