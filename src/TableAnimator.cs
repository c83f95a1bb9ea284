/*
 * Slides a table object 45 units off to one side, selects a new table through GameRules while it
 * is away, and slides it back in from the opposite side. AnimateLeft or AnimateRight starts a run,
 * and Update then plays it in two halves of totalTime/2 each. SetTable selects the table and
 * starts a coroutine that pauses Update for a delay.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class TableAnimator : MonoBehaviour
{
	public float totalTime;
	private float timeToComplete;
	private float time;
	private bool isMovingRight;
	private bool isMovingLeft;

	private Vector3 left;
	private Vector3 center;
	private Vector3 right;

	private bool setTable;
	private string tableName;
	private GameRules gameRules;
	private float waitForSet;
	private bool split;
	private bool isWaiting;

	public TableAnimator()
	{
		totalTime = 2;
		left = Vector3.zero;
		center = Vector3.zero;
		right = Vector3.zero;
		waitForSet = 1.5f;
	}

	public virtual void  Awake()
	{
		gameRules = GameObject.Find("GameRules").GetComponent(typeof(GameRules)) as GameRules;
		if(PlayerPrefs.HasKey("CustomizedTableString")) {
			// A saved table is applied at load with no pause.
			SetTable(PlayerPrefs.GetString("CustomizedTableString"), 0);
		}
		// With the default totalTime of 2, each half of a slide takes 1 second.
		timeToComplete = totalTime / 2;
		center = transform.position;
		// Vector3.left is (-1,0,0), so left lies at +45 on x and right at -45. With center x=0,
		// left x=45 and right x=-45.
		left = transform.position - Vector3.left * 45;
		right = transform.position + Vector3.left * 45;
	}

	public virtual void  Update()
	{
		// While the coroutine waits, time does not advance, so the table holds still for the
		// delay.
		if(isWaiting)return;
		if(IsMoving()) time += Time.deltaTime;
		if(isMovingLeft) {
			if(!split && time < timeToComplete) {
				transform.position = Vector3.Lerp(center, left, time / timeToComplete);
			} else if(!split) {
				transform.position = Vector3.Lerp(center, left, time / timeToComplete);
				split = true;
				time = 0;
			} else if(split && time < timeToComplete) {
				transform.position = Vector3.Lerp(right, center, time / timeToComplete);
				// setTable makes the table get selected once per run, on the first frame of the
				// second half, which starts the waitForSet pause of 1.5 seconds.
				if(!setTable) {
					SetTable(tableName, waitForSet);
					setTable = true;
				}
			} else {
				transform.position = Vector3.Lerp(right, center, time / timeToComplete);
				isMovingLeft = false;
			}
		} else if(isMovingRight) {
			if(!split && time < timeToComplete) {
				transform.position = Vector3.Lerp(center, right, time / timeToComplete);
			} else if(!split) {
				transform.position = Vector3.Lerp(center, right, time / timeToComplete);
				split = true;
				time = 0;
			} else if(split && time < timeToComplete) {
				transform.position = Vector3.Lerp(left, center, time / timeToComplete);
				if(!setTable) {
					SetTable(tableName, waitForSet);
					setTable = true;
				}
			} else {
				transform.position = Vector3.Lerp(left, center, time / timeToComplete);
				isMovingRight = false;
			}
		}
	}

	public virtual void  AnimateLeft(String tableToLoad)
	{
		time = 0;
		isMovingLeft = true;
		setTable = false;
		split = false;
		tableName = tableToLoad;
	}

	public virtual void  AnimateRight(String tableToLoad)
	{
		time = 0;
		isMovingRight = true;
		setTable = false;
		split = false;
		tableName = tableToLoad;
	}

	public virtual bool IsMoving()
	{
		return isMovingRight || isMovingLeft;
	}

	public virtual void  SetTable(String tableToLoad)
	{
		SetTable(tableToLoad, waitForSet);
	}

	public virtual void  SetTable(String tableToLoad, float delay)
	{
		// The coroutine sets isWaiting before its first yield, so the pause is in effect by the
		// next Update.
		StartCoroutine(Wait(delay));
		gameRules.SelectTable(tableToLoad);
	}

	public virtual System.Collections.IEnumerator  Wait(float delay)
	{
		isWaiting = true;
		yield return new WaitForSeconds(delay);
		isWaiting = false;
	}
}
