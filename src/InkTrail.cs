/*
 * While the pen is drawing, feeds its current and previous-frame positions to MagicParticles as a
 * trail segment. lastPos updates every frame, so no segment spans a gap in drawing.
 */
using UnityEngine;

public class InkTrail : MonoBehaviour {

	TimedTrailPs3 trail;	
	MagicParticles mp; 
	private Vector3 lastPos;
	
	
	// Use this for initialization
	void Start () 
	{
		trail = GetComponent<TimedTrailPs3>();
		mp = GetComponent<MagicParticles>();
	}
	
	// Update is called once per frame
	void Update () {  
		
		if(GameHandler.instance.penScript.drawState == Pen.DrawStates.Drawing){
            mp.AddParticle(GameHandler.instance.penScript.penPosition, lastPos);
		}else{
		}
		lastPos = GameHandler.instance.penScript.penPosition;

	}
}
