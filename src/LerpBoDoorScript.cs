/*
 * Lerps a door from where it stood at the last command toward openPosition1, openPosition2 or the
 * local origin. Each command stores startPos and zeroes t, and Update uses t*doorSpeed*speedMod as
 * the fraction, where speedMod speeds up a move that starts part way along. With resetWhenMaxDies
 * set it listens for "maxDeath". HandleMaxSpawn goes through OnReset.
 */
using UnityEngine;

public class LerpBoDoorScript : MonoBehaviour {
		
	public Vector3 openPosition1;
	public Vector3 openPosition2;
	
	public float speed = 0.2f;
	private float doorSpeed;
	
	public bool useDifferentReturnSpeed;
	public float returnSpeed = 0.05f;
	
	float openMag;
	float startMag;
	float speedMod = 1;
	
	public Vector3 startPos;
	
	public float t;
	bool inUse;
	
	public int useStat=0;
	
	bool position2;
	
	public bool posResetOnEnable;
	
	public bool open=false;
	
	public bool resetWhenMaxDies;
	
	// Use this for initialization
	void Start () 
	{
		if(resetWhenMaxDies)
			Message.Instance.Listen("maxDeath", this);
	}
	
	public void HandleMaxSpawn()
	{
		OnReset();
	}
	
	public void OnReset()
	{
		Debug.Log("RESET...");
		
		t = 0;
		
		if(posResetOnEnable)
		{
			open = false;
			startPos = Vector3.zero;
			Debug.Log("RESET" + transform.localPosition);
			transform.localPosition = Vector3.zero;
			Debug.Log("POS:" + transform.localPosition);
			
		}
	}
	
	void FixedUpdate()
	{
				
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if((t * doorSpeed * speedMod) < 1)
		{
			t += Time.deltaTime;
		}
		
		if(open)
		{
			
			if(doorSpeed != speed)
				doorSpeed = speed;
			
			if(position2)
				transform.localPosition = Vector3.Lerp(startPos, openPosition2, t * (doorSpeed*speedMod));
			else
				transform.localPosition = Vector3.Lerp(startPos, openPosition1, t * (doorSpeed*speedMod));
		}		
		else
		{
			// Closing switches to returnSpeed only when useDifferentReturnSpeed is set. Otherwise
			// doorSpeed keeps its last value, which is zero before the first open.
			if(useDifferentReturnSpeed && doorSpeed != returnSpeed)
				doorSpeed = returnSpeed;
			
			if(position2)
				transform.localPosition = Vector3.Lerp(startPos, Vector3.zero, t * (doorSpeed*speedMod));
			else
				transform.localPosition = Vector3.Lerp(startPos, Vector3.zero, t * (doorSpeed*speedMod));
			
		}
				
		if(((t * doorSpeed) >= 0.99f) && inUse)
		{
			inUse = false;
			
			// A squared magnitude under 10 means within about 3.2 units of the origin.
			if(transform.localPosition.sqrMagnitude < 10)
				useStat = 0;
		}
		
		
	}
	
	public void OnBtnDown()
	{
		if(inUse) return;
		
		if(useStat == 2) return;
		
		position2 = false;
		
		open = true;
		
		startPos = transform.localPosition;
		
		openMag = openPosition1.sqrMagnitude;
		// openPosition1 must not be zero or speedMod divides by zero.
		startMag = startPos.sqrMagnitude;
		
		// open is already true here, so speedMod = 1 + startMag/openMag. With openPosition1 at
		// (0,10,0) and the door at (0,5,0), that is 1 + 25/100 = 1.25.
		if(!open)
			speedMod = 1 + (openMag - startMag)/openMag;
		else
			speedMod = 1 + startMag/openMag;
		
		t = 0;
		
	}
	
	public void OnBtnUp()
	{
		if(inUse) return;
		
		if(useStat == 2) return;
		
		position2 = false;
		
		open = false;
		
		startPos = transform.localPosition;
		
		openMag = openPosition1.sqrMagnitude;
		startMag = startPos.sqrMagnitude;
		
		// open is false here, so for the same positions speedMod = 1 + (100 - 25)/100 = 1.75.
		if(!open)
			speedMod = 1 + (openMag - startMag)/openMag;
		else
			speedMod = 1 + startMag/openMag;
		
		t = 0;
		
	}
	
	public void OnActivate()
	{
		Debug.Log("ON ACTIVATE");

		if(inUse) return;
		
		if(useStat == 2) return;
		
		position2 = false;
		
		open = !open;
		
		startPos = transform.localPosition;
		
		openMag = openPosition1.sqrMagnitude;
		startMag = startPos.sqrMagnitude;
		
		if(!open)
			speedMod = 1 + (openMag - startMag)/openMag;
		else
			speedMod = 1 + startMag/openMag;
		
		
		t = 0;
		
	}
	
	public void OnActivate2()
	{
		Debug.Log("ON ACTIVATE 2");
		
		if(inUse) return;
		
		if(useStat == 1) return;
		
		position2 = true;
		
		// speedMod is not recomputed here, so the move keeps the factor from the previous command.
		open = !open;
		
		startPos = transform.localPosition;
		
		t = 0;
		
	}
}
