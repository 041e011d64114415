/*
 * Moves a rigidbody along x or y by setting its velocity each physics step: +upSpeed while
 * goingUp, -downSpeed otherwise. OnBtnDown and OnBtnUp switch the direction. ResetSelf, called
 * from OnDisable and HandleMaxSpawn, restores the direction and local position captured in Start
 * unless doNotResetVIP is set.
 */
using UnityEngine;

public class LanbeniaDoorMover : MonoBehaviour {
	
	
	
	public bool horizontalMovement;
	public bool resetWhenMaxDies;
	public bool startGoingUp;
	public bool doNotResetVIP;
	float startTime;
	public float timeGoingUp = 2.0f;
	public float timeGoingDown = 2.0f;
	public float upSpeed = 200f;
	public float downSpeed = 100f;
	public bool goingUp = true;
	public Vector3 startPosition = Vector3.zero;
	
	public bool stopOnCollisionWithGeom = true;

	bool moveIt = true;
		
		
	// Use this for initialization
	void Start () {
	
		startPosition = transform.localPosition;
		// Captures the starting direction before any button message can change goingUp, so
		// ResetSelf returns to the inspector value.
		startGoingUp = goingUp;
		startTime = Time.time;
		if(resetWhenMaxDies){
			Message.Instance.Listen("maxDeath", this);
		}
		
	}
	public void HandleMaxSpawn(){
		
		ResetSelf();
	}
	
	public void OnCollisionEnter (Collision col) {
	}
	
	
	public void ResetSelf(){
		if(doNotResetVIP){
			return;
		}
		
		goingUp = startGoingUp;
		transform.localPosition = startPosition;
	
	}
	
	void FixedUpdate () {
	
		// While paused at timeScale 0 the last velocity set is left as is.
		if(Time.timeScale == 0){
			return;
		}
		
		if(goingUp){
			if(Time.time > timeGoingUp + startTime)
			{
			}
			
			
			if(horizontalMovement == true){
				rigidbody.velocity = new Vector3(upSpeed,0,0);
			}else{
				rigidbody.velocity = new Vector3(0,upSpeed,0);
			}
			
		}else{
			if(Time.time > timeGoingDown + startTime)
			{
			}
			
			
			
			if(horizontalMovement == true){
				rigidbody.velocity = new Vector3(-downSpeed,0,0);
			}else{
				rigidbody.velocity = new Vector3(0,-downSpeed,0);
			}
		}
		
	}
	void OnActivate(){
		
		
		
	}
	
	void OnDisable () {
	    ResetSelf();
	}
	
	void OnBtnDown(){
		goingUp = true;
		startTime = Time.time;
	}
	void OnBtnUp(){
		goingUp = false;
		startTime = Time.time;
		
	}
}
