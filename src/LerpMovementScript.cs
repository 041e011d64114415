/*
 * Moves an object back and forth along pathPositions, lerping through one section between
 * consecutive points at a time. The direction is i, either +1 or -1, and it flips at each end
 * point, where a pause of endPause fixed steps begins. OnActivate, OnBtnDown and OnBtnUp start and
 * stop the motion. With forBoOnlyVIP set, re-enabling the object restarts the path.
 */
using UnityEngine;

public class LerpMovementScript : MonoBehaviour 
{
	public Vector3[] pathPositions;
	public int i = 1;
	public int currentPosition = 0;
	
	public float[] sectionVelocities;
	private Vector3 origPos;
	public float t = 0.0f;
	private float lastTime = 0f;
	
	
	public bool run = true;
	public bool origRun = true;
	
	public bool resetWhenMaxDies = true;
	
	public bool useLocalPOS = false;
	
	public Color pathTraceColour = new Color(1, 1, 1, 1);
	public int selPOS = 0;
	// Use this for initialization
	void Start () 
	{
		// Marks that Start has run; OnEnable and Reset do nothing before this point, because Unity
		// calls OnEnable ahead of Start.
		isStarted = true;
		origRun = run;
	 	origPos = transform.position;
	 	if (useLocalPOS)
	 	{
	 		origPos = transform.localPosition;
	 	}
	 	
	 	if (resetWhenMaxDies)
	 	{
			Message.Instance.Listen("maxDeath", this);
		}
	 	
	  	
	}
	
	public void HandleMaxSpawn()
	{
	}
	
	void OnEnable() 
	{
		if (!isStarted)
		{
			return;
		}
		run = origRun;
		// Only with forBoOnlyVIP set does re-enabling restart the path, and the position is put
		// back only when useLocalPOS is also set.
		if (forBoOnlyVIP)
		{
			Reset();
		}
	}
	
	private void Reset()
	{
		if (!isStarted)
		{
			return;
		}
		t = 0;
		i = 1;
		currentPosition = 0;
		
		if (forBoOnlyVIP && useLocalPOS)
		{
			transform.localPosition = origPos;
		}
	}
	
	private int pausing = 0;
	public int endPause = 0;
	private bool paused = false;
	
	public bool sendOutActivateMessageOnPathChange = false;
	public GameObject messageTarget;
	
	public bool forBoOnlyVIP = false;
	
	void FixedUpdate()
	{
		// pausing counts down fixed steps, and while it is above zero Update does not move the
		// object.
		if (pausing > 0)
		{
			pausing--;
			if (!paused)
			{
				paused = true;
			}
		
		}
		else if (paused)
		{
			paused = false;
		}
	}
	
	private Vector3 nextPos;
	
	
	
	void Update()
	{
		if (GameHandler.instance == null)
		{ 
			return ;
		}
		if (!run)
		{
			return;
		}
		
		if (paused || Time.timeScale == 0)
		{
			return;
		}
		
		if (pathPositions.Length < 2)
		{
			return;
		}

		t = t + Time.deltaTime;

		// selPOS picks the speed entry for the current section so the section uses the same entry
		// in both directions. For example, between points 2 and 3, going forward uses entry 2, and
		// going back from 3 gives 3 plus -1, which is also 2.
		if (i == 1)
		{
			selPOS = currentPosition; 
		}
		else
		{
			selPOS = (currentPosition + i); 
		}
		
		if (useLocalPOS)
		{
			// The lerp factor is t times the section speed, so a section with speed 0.5 takes
			// about 2 seconds.
			transform.localPosition = Vector3.Lerp(pathPositions[currentPosition], pathPositions[currentPosition + i], t*sectionVelocities[selPOS]);
		}
		else
		{
			transform.position = Vector3.Lerp(pathPositions[currentPosition], pathPositions[currentPosition + i], t*sectionVelocities[selPOS]);
		}
		
	
		// Reaching 0.99 counts as arrival, and the next section then starts exactly from that
		// point.
		if (t*sectionVelocities[selPOS] >= 0.99f)
		{
			t = 0f;
			currentPosition = currentPosition + i;
			
			
			// At either end the direction flips and the end pause starts. For example, with 4
			// points, moving forward to index 3 gives 3+1 == 4, so i becomes -1.
			if (currentPosition+1 == pathPositions.Length || currentPosition == 0)
			{
				i = i * (-1);
				pausing = endPause;
				
			}			
			
			if (sendOutActivateMessageOnPathChange)
			{
				messageTarget.SendMessage("OnActivate");
			}
		}
	}
	
	public void OnActivate()
	{
		run = !run;
	}
	
	public void OnBtnDown()
	{
		run = true;
	}

	public void OnBtnUp()
	{
		run = false;
	}
	
	public bool isStarted = false;
	void OnDrawGizmos() 
	{
		if (pathPositions.Length < 2)
		{
			return;
		}
		Gizmos.color = pathTraceColour;		
		int lr = 1;
		if (transform.parent.rotation.eulerAngles.y > 179) //boo rotated to face right, lr == -1 flip horizontal
		{
			lr = -1;
		}
		
	   // While the game is playing, the path is drawn from the start position saved in Start, so
	   // the drawing stays put as the object moves; in the editor, it follows the current
	   // position.
	   if (Application.isPlaying)
	   {
			Gizmos.DrawLine(origPos + new Vector3(pathPositions[0].x*lr, pathPositions[0].y, pathPositions[0].z), origPos + new Vector3(pathPositions[1].x*lr, pathPositions[1].y, pathPositions[1].z));
			for (int i=1; i<=pathPositions.Length-1; i++)
		    {
				Gizmos.DrawLine(origPos + new Vector3(pathPositions[i-1].x*lr, pathPositions[i-1].y, pathPositions[i-1].z), origPos + new Vector3(pathPositions[i].x*lr, pathPositions[i].y, pathPositions[i].z));
	 		}
		}
		else
		{
			Gizmos.DrawLine(transform.position + new Vector3(pathPositions[0].x*lr, pathPositions[0].y, pathPositions[0].z), transform.position + new Vector3(pathPositions[1].x*lr, pathPositions[1].y, pathPositions[1].z));
			for (int i=1; i<=pathPositions.Length-1; i++)
		    {
			 	Gizmos.DrawLine(transform.position + new Vector3(pathPositions[i-1].x*lr, pathPositions[i-1].y, pathPositions[i-1].z), transform.position + new Vector3(pathPositions[i].x*lr, pathPositions[i].y, pathPositions[i].z));
	 		} 
		}
	}
}
