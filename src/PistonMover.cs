/*
 * Moves a rigidbody back and forth forever by setting its velocity each physics step: +upSpeed
 * along x or y for timeGoingUp seconds, then -downSpeed for timeGoingDown seconds. Each phase
 * change restarts the timer from the moment the switch is noticed.
 */
using UnityEngine;

public class PistonMover : MonoBehaviour {
	
	
	
	public bool horizontalMovement;
	float startTime;
	public float timeGoingUp = 2.0f;
	public float timeGoingDown = 2.0f;
	public float upSpeed = 200f;
	public float downSpeed = 100f;
	public bool goingUp = true;
	
	public bool moveIt = true;
		
		
	// Use this for initialization
	void Start () {
	
		startTime = Time.time;
	}
	
	
	void FixedUpdate () {
	
	
		if(goingUp){
			if(Time.time > timeGoingUp + startTime)
			{
				goingUp = false;
				startTime = Time.time;
			}
			
			
			if(horizontalMovement == true){
				rigidbody.velocity = new Vector3(upSpeed,0,0);
			}else{
				rigidbody.velocity = new Vector3(0,upSpeed,0);
			}
			
		}else{
			if(Time.time > timeGoingDown + startTime)
			{
				goingUp = true;
				startTime = Time.time;
			}
			
			
			
			if(horizontalMovement == true){
				rigidbody.velocity = new Vector3(-downSpeed,0,0);
			}else{
				rigidbody.velocity = new Vector3(0,-downSpeed,0);
			}
		}
		
	}
}
