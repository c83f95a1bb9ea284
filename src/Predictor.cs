/*
 * Records timed positions and predicts the position at a given time by fitting a polynomial
 * through a sliding window of samples with Neville's algorithm. AddVector4 keeps every
 * (maxRecordSwitch + 1)-th sample, filling current up to maxCurrent and queuing later ones in
 * history. PredictAt evaluates the window at the requested time, then slides the window forward by
 * one sample once that time passes the second sample. The other members draw debug lines, build
 * fixed test data and format lists as text.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]

public class Predictor {
	private System.Collections.Generic.List<GameObject> testObjs;

	private System.Collections.Generic.List<GameObject> testObjs2;

	/// <summary>
	/// When true, each PredictAt call with a full window also draws the fitted curve through
	/// DebugPredictions.
	/// </summary>
	private bool debug = false;

	/// <summary>
	/// Number of samples in the window; n samples give a polynomial of degree at most n - 1.
	/// </summary>
	public int maxCurrent = 3;

	public System.Collections.Generic.List<Vector4> history;

	public System.Collections.Generic.List<Vector4> current;

	/// <summary>
	/// Counts skipped calls; with maxRecordSwitch 1, every second AddVector4 call is stored.
	/// </summary>
	public int recordSwitch = 0;

	public int maxRecordSwitch = 1;

	/// <summary>
	/// Number of steps DebugPredictions splits its drawn span into; early and late shift the span's
	/// start and end in multiples of the sample span divided by predictions.
	/// </summary>
	public float predictions = 15;

	public float early = -20;

	public float late = 25;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		// Lines are drawn only once more than two test objects exist.
		if (testObjs != null && testObjs.Count > 2){
			int i;
			for (i = 1; i < testObjs.Count; i++){
				Debug.DrawLine(testObjs[i-1].transform.position, testObjs[i].transform.position);
			}
		}
		
		if (testObjs2 != null && testObjs2.Count > 2){
			int j;
			for (j = 1; j < testObjs2.Count; j++){
				Debug.DrawLine(testObjs2[j-1].transform.position, testObjs2[j].transform.position);
			}
		}
	}
	
	public virtual void  Reset (){
		current = new System.Collections.Generic.List<Vector4>();
		history = new System.Collections.Generic.List<Vector4>();
	}
	
	/// <summary>
	/// Stores the position with the current level time in w; that stamp, not the incoming w, is
	/// what predictions interpolate against.
	/// </summary>
	public virtual void  AddVector4 (  Vector4 position  ){
		if (recordSwitch < maxRecordSwitch){
			recordSwitch ++;
			return;
		}
		
		recordSwitch = 0;
		
		// Samples beyond the window wait in history in arrival order until PredictAt pulls them
		// in.
		if (current.Count < maxCurrent){
			current.Add(new Vector4(position.x, position.y, position.z, Time.timeSinceLevelLoad));
		} else {
			history.Add(new Vector4(position.x, position.y, position.z, Time.timeSinceLevelLoad));
		}
	}
	
	public virtual bool  CanPredict (){
		return current.Count >= maxCurrent;
	}
	
	public virtual Vector3 PredictNow (){
		return PredictAt(Time.timeSinceLevelLoad);
	}
	
	public virtual Vector3 PredictAt (  float timeCheck  ){
		if (current.Count >= maxCurrent){
			Vector3 predictedPosition;
			
			predictedPosition = PredictPositionAtTime(timeCheck, current);
			
			if (debug){
				DebugPredictions();
			}

			// Once the requested time is past the second window sample, the oldest sample is
			// dropped and the oldest history sample appended, so the window size stays fixed;
			// because history must hold more than one sample, at least one always stays behind.
			if (timeCheck > current[1].w && history.Count > 1){
				current.RemoveAt(0);
				current.Add(history[0]);
				history.RemoveAt(0);
	    	}

			return predictedPosition;
		} else {
			// With a partly filled window the latest sample is returned with its time dropped by
			// the Vector3 conversion; with no samples, zero.
			if (current.Count > 0){
				return current[current.Count-1];
			}
		}

		return Vector3.zero;
	}
	
	public virtual void  DebugPredictions (){
		//Draw some test points
		System.Collections.Generic.List<Vector4> vs;
		float len; 
		float flen; 
		float ePc;
		float lPc;
		float wlen; 
		int c;
		
		vs = current;
		
		// Example: sample times 10 to 11.5 with predictions 15 give flen 0.1, ePc 10 + 2 = 12 and
		// lPc 11.5 + 2.5 = 14, so lines run from 12 to 14 in steps of 2/15.
		len = vs[vs.Count-1].w - vs[0].w;
		flen = len/predictions;
		
		ePc = vs[0].w - (early*flen);
		lPc = vs[vs.Count-1].w + (late*flen);
		
		wlen = lPc-ePc;
		
		Vector3 tA;
		Vector3 tB;
		
		c = 1;
		
		tA = PredictPositionAtTime(ePc, vs);
		
		float x = ePc;
		
		for (x = ePc + (wlen/predictions); x < lPc; x = x + (wlen/predictions)){
			tB = PredictPositionAtTime(x, vs);
			Debug.DrawLine(tA,tB);
			
			tA = tB;
			c++;
		}
	}
	
	/// <summary>
	/// Waits the given seconds, then builds one of two fixed sample sets chosen by type, empties
	/// the matching test object list, and scales every sample time by 100.
	/// </summary>
	public virtual IEnumerator  Test ( int type , float wait  ){
		yield return new WaitForSeconds (wait);
		
		System.Collections.Generic.List<Vector4> vectors = null;
		vectors = new System.Collections.Generic.List<Vector4>();
		
		if (type == 1){
			testObjs = new System.Collections.Generic.List<GameObject>();
			
			vectors.Clear();
			vectors.Add(new Vector4(-0.2351826f, 8.836656f, -20.12799f, 11.27513f));
			vectors.Add(new Vector4(-0.3008434f, 9.581803f, -18.99239f, 11.36625f));
			vectors.Add(new Vector4(-0.3402399f, 9.981804f, -18.31104f, 11.4214f));
			vectors.Add(new Vector4(-0.3665042f, 10.22885f, -17.8568f , 11.4736f));
			vectors.Add(new Vector4(-0.4190328f, 10.67586f, -16.94832f, 11.54661f));
		} else {
			testObjs2 = new System.Collections.Generic.List<GameObject>();
			
			vectors.Clear();
			
			vectors.Add(new Vector4(0, 10, 2, 0));
			vectors.Add(new Vector4(0.5f, 5, 3, 0.05f));
			
			vectors.Add(new Vector4(1, 0, 4, 0.1f));
			vectors.Add(new Vector4(1.5f, 2.5f, 5, 0.15f));
			
			vectors.Add(new Vector4(2, 5, 6, 0.2f));
			vectors.Add(new Vector4(2.5f, 2.5f, 7, 0.25f));
			
			vectors.Add(new Vector4(3, 0, 8, 0.3f));
			vectors.Add(new Vector4(3.5f, 1.25f, 9, 0.35f));
			
			
			vectors.Add(new Vector4(4, 2.5f, 10, 0.4f));
		}
		
		
		int x;
		for (x = 0; x < vectors.Count; x++){
			vectors[x] = new Vector4(vectors[x].x, vectors[x].y, vectors[x].z, vectors[x].w*100);
		}
	}
	
	public virtual void  WeightedLerp ( float time, System.Collections.Generic.List<Vector4> vectors  ){
		PredictPositionAtTime(time, vectors);
	}

	/// <summary>
	/// Works on a copy ordered by closeness in time to the requested moment, and interpolates x, y
	/// and z separately against time, so the caller's list keeps its order.
	/// </summary>
	public virtual Vector3 PredictPositionAtTime (  float time , System.Collections.Generic.List<Vector4> sourceVectors  ){
		//What we need to return
		Vector3 ret = new Vector3();
		
		//We want to copy the array so we don't actualy sort the real points, just destory our copy of the array
		System.Collections.Generic.List<Vector4> vectors = null;
		vectors = CopyList(sourceVectors);

		//This stores the input points that we will be using for our algorithm
		System.Collections.Generic.List<Vector2> xpoints = null;
		xpoints = new System.Collections.Generic.List<Vector2>();

		System.Collections.Generic.List<Vector2> ypoints = null;
		ypoints = new System.Collections.Generic.List<Vector2>();

		System.Collections.Generic.List<Vector2> zpoints = null;
		zpoints = new System.Collections.Generic.List<Vector2>();

		vectors = SortByCloseness(time, vectors);
		
		//Set the points so each points correct point is paired with it's time stamp
		int i;
		for (i = 0; i < vectors.Count; i++){
			xpoints.Add(new Vector2(vectors[i].w, vectors[i].x));
			ypoints.Add(new Vector2(vectors[i].w, vectors[i].y));
			zpoints.Add(new Vector2(vectors[i].w, vectors[i].z));
		}
		
		
		//set each dimension of the vector based on our Neville's Algorithm
		ret.x = NevillesAlgorithm(time, xpoints);
		ret.y = NevillesAlgorithm(time, ypoints);
		ret.z = NevillesAlgorithm(time, zpoints);
		
		return ret;
	}
	
	public virtual float NevillesAlgorithm (  float newX ,   System.Collections.Generic.List<Vector2> vectors  ){
		return P(0, vectors.Count-1, newX, vectors);
	}
	
	/// <summary>
	/// P(i, j) is the value at x of the polynomial through points i to i + j, combined from the two
	/// lower-degree polynomials on i + 1..i + j and i..i + j - 1. Example: points (0,0), (1,1),
	/// (2,4) at x = 3 give P(1,1) = 7, P(0,1) = 3 and P(0,2) = (3*7 - 1*3)/2 = 9. Two points with
	/// equal x make the divisor zero.
	/// </summary>
	public virtual float P (  int i ,   int j ,   float x ,   System.Collections.Generic.List<Vector2> v  ){
		if (j == 0){
			//y[i]
			return v[i].y;
		} else {
			//(P[i+1, j-1](X)(X-X[i]) + (P[i, j-1](X)(X[i + j] - X))) / (X[i + j] - X[i])
			return ((x-v[i].x) * P(i+1, j-1, x, v) + ((v[i + j].x - x)*P(i, j-1, x, v))) / (v[i + j].x - v[i].x);
		}
	}
	
	/// <summary>
	/// Builds a new list of the same values so that sorting it leaves the input untouched.
	/// </summary>
	public virtual System.Collections.Generic.List<Vector4> CopyList (  System.Collections.Generic.List<Vector4> inArray  ){
		System.Collections.Generic.List<Vector4> ret = null;

		ret = new System.Collections.Generic.List<Vector4>();

		int i;
		for (i = 0; i < inArray.Count; i++){
			ret.Add(new Vector4(inArray[i].x, inArray[i].y, inArray[i].z, inArray[i].w));
		}
		
		return ret;
	}
	
	public virtual System.Collections.Generic.List<Vector2> CopyList (  System.Collections.Generic.List<Vector2> inArray  ){
		System.Collections.Generic.List<Vector2> ret = null;

		ret = new System.Collections.Generic.List<Vector2>();

		int i;
		for (i = 0; i < inArray.Count; i++){
			ret.Add(new Vector2(inArray[i].x, inArray[i].y));
		}
		
		return ret;
	}
	
	/// <summary>
	/// Orders the list in place with w nearest wTest first: for each position i, any later element
	/// closer than the one at i is swapped in, so i ends up holding the closest of the rest.
	/// </summary>
	public virtual System.Collections.Generic.List<Vector4> SortByCloseness (  float wTest,   System.Collections.Generic.List<Vector4> inArray  ){
		int i; int j;
		for (i = 0; i < inArray.Count; i++){
			for (j = 0; j < inArray.Count; j++){
				if (Mathf.Abs(wTest - inArray[i].w) > Mathf.Abs(wTest - inArray[j].w) && i < j){
					//swap them
					Vector4 temp;
					temp = inArray[i];
					inArray[i] = inArray[j];
					inArray[j] = temp;
				}
			}
		}
		
		return inArray;
	}
	
	public virtual Vector2[] SortByCloseness (  float xTest,   Vector2[] inArray  ){
		int i; int j;
		for (i = 0; i < inArray.Length; i++){
			for (j = 0; j < inArray.Length; j++){
				if (Mathf.Abs(xTest - inArray[i].x) > Mathf.Abs(xTest - inArray[j].x) && i < j){
					//swap them
					Vector2 temp;
					temp = inArray[i];
					inArray[i] = inArray[j];
					inArray[j] = temp;
				}
			}
		}
		
		return inArray;
	}
	
	/// <summary>
	/// Appends each vector as a bracketed tuple; an empty list returns null because nothing is
	/// added to the starting value.
	/// </summary>
	public virtual string  ArrayToString ( System.Collections.Generic.List<Vector4> arr  ){
		string ret = null;
		
		int i;
		for (i = 0; i < arr.Count; i++){
			ret = ret + "("+arr[i].x+","+arr[i].y+","+arr[i].z+","+arr[i].w+") ";
		}
		
		return ret;
	}
	
	public virtual string  ArrayToString ( Vector4[] arr  ){
		string ret = null;
		
		int i;
		for (i = 0; i < arr.Length; i++){
			ret = ret + "("+arr[i].x+","+arr[i].y+","+arr[i].z+","+arr[i].w+") ";
		}
		
		return ret;
	}
	
	public virtual string  ArrayToString ( Vector2[] arr  ){
		string ret = null;
		
		int i;
		for (i = 0; i < arr.Length; i++){
			ret = ret + "("+arr[i].x+","+arr[i].y+") ";
		}
		
		return ret;
	}
	
	public virtual string  ArrayToString ( float[] arr  ){
		string ret = null;
		
		int i;
		for (i = 0; i < arr.Length; i++){
			ret = ret + arr[i]+" ";
		}
		
		return ret;
	}
}
