/*
 * Moves an object back and forth along local X between the origin and endPositionX, turning it 180
 * degrees about Y at each end. Progress is t times the speed ms, and t resets to zero on each turn
 * and on enable.
 */
using UnityEngine;
using System;

public class FlyingSaucerScript : MonoBehaviour {
	
	public float endPositionX;
	Vector3 endPos;
	
	public float movementSpeed;
	public float minMoveSpeed = 0.05f;
	float ms;
	
	float openMag;
	float startMag;
	
	public bool randomMovementSpeed = false;
	
	Vector3 startPos = Vector3.zero;
	
	bool ahead = true;
	
	float t;
		
	void Start()
	{
		if(randomMovementSpeed)
			ms = UnityEngine.Random.Range(minMoveSpeed, movementSpeed);
		else
			ms = movementSpeed;
		
		endPos = new Vector3(endPositionX, 0,0);
	}
	
	void OnEnable()
	{
		t = 0;
	}
	
	void Update () 
	{
		// The Lerp fraction is t*ms, so with ms at 0.5 one leg takes about two seconds.
		if((t * ms) < 1)
		{
			t+= Time.deltaTime;
			
			if(ahead)
				transform.localPosition = Vector3.Lerp(startPos, endPos, t * ms);
			else
				transform.localPosition = Vector3.Lerp(endPos, startPos, t * ms);
		}
		
		if((t * ms) >= 0.99f)
		{
			ahead = !ahead;
			
			if(randomMovementSpeed)
				ms = UnityEngine.Random.Range(0.1f, movementSpeed);
			
			transform.rotation *= Quaternion.Euler(new Vector3(0, 180, 0));
			
			t = 0;
		}
		
	}
	
}
