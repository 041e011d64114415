/*
 * Each frame after the main late update, while the game runs at normal speed and the character has
 * been idle on the ground for more than 10 seconds, this object gradually turns toward the pen's
 * look point. The turn starts again from scratch each time those conditions lapse.
 */
using UnityEngine;

public class LookAfterDrawing : MonoBehaviour 
{
	public Transform target;
	Transform origTarget;
	Vector3 posDifference;
	Quaternion rotation;
	int count = 0;
	int COUNT_TO = 40;
	
	// Use this for initialization
	void Start () 
	{
		target = GameHandler.instance.penScript.lookPoint.transform;
		if(target != null) origTarget = target;
		else
			origTarget = GameHandler.instance.penScript.lookPoint.transform;
	}
	
	void LateUpdate () 
	{
		if(GameHandler.instance == null) return;	
		if (Time.timeScale == 1.0f && 
			GameHandler.instance.maxScript.state.subState == MaxStates.SubStates.ON_GROUND_IDLE &&
			GameHandler.instance.maxScript.state.subStateDuration > 10.0f)
		{
			if (target == null) target = GameHandler.instance.penScript.lookPoint.transform;
			count++;
			// The aim direction is the offset from the target, shifted by the gap between the pen
			// camera and the main camera, plus 50 units along the world forward axis.
			posDifference = transform.position - target.position + (GameHandler.instance.penCam.transform.position - GameHandler.instance.cam.transform.position) + (Vector3.forward*50.0f);
		    if (posDifference == Vector3.zero) return;
	    	rotation = Quaternion.LookRotation(posDifference);
	    	Vector3 spin = new Vector3 (rotation.eulerAngles.z, rotation.eulerAngles.y + 90.0f, rotation.eulerAngles.x - 90.0f);
	    	if(spin == Vector3.zero) return;
	    	rotation = Quaternion.Euler(spin);
	    	// The blend fraction is count/40, so the turn reaches the full goal after 40
	    	// qualifying frames. Slerp clamps the fraction above 1, so later frames simply hold
	    	// that rotation.
	    	transform.rotation = Quaternion.Slerp (transform.rotation, rotation, (float)count/COUNT_TO);
    	}
		else
		{
			// Resetting the counter makes the next idle spell ease in from a zero blend again.
			count = 0;
		}
		
	}
}
