/*
 * Casts a ray on each physics step from this object's position along direction, rotated by the
 * object's rotation unless directionReleativeToMax is false, out to distToTrigger and against
 * every layer except Triggers, Drawings and Enemies. On a hit it stores the collider, its attached
 * rigidbody and the distance, and sets isTriggered when that distance is below distToTrigger. A
 * hit on ignoreRB returns with all three results still cleared. The results are reset at the start
 * of every FixedUpdate, so readers see only the latest step.
 */
using UnityEngine;

public class MaxSensor : MonoBehaviour {
	public Vector3 direction;
	public bool directionReleativeToMax = true;
	public float distance;
	public bool isTriggered = false;
	public int triggeredNum = 0;
	public Collider collidingWith = null;
	public Rigidbody targetRigidBody = null;
	private int triggerLayerId;
	private int drawingsLayerId;

	public float distToTrigger = 0.0f;
	
	
	public RaycastHit rh = new RaycastHit();
	
	public Rigidbody ignoreRB = null; 
	
	LayerMask layerTriggers;
	LayerMask layerObstacles;

	void Start () {
		triggerLayerId = LayerMask.NameToLayer("Triggers");
		drawingsLayerId = LayerMask.NameToLayer("Drawings");
		int enemyLayerId = LayerMask.NameToLayer("Enemies");
		
		//use just layerObstacles to move up on top of steep slopes
		//have layerTriggers for everything that is not obstacles
		layerTriggers = 1 << triggerLayerId; //only stuff marked as Trigger layer
		// The inverted mask sets every bit except the three named layers, so the raycast tests all
		// other layers.
		layerObstacles = ~(1 << triggerLayerId | 1 << drawingsLayerId | 1 << enemyLayerId); //everything but triggers and drawings (and enemies)
	}
	
	void FixedUpdate () {
		isTriggered = false;
		targetRigidBody = null;
		collidingWith = null;
		Ray checkRay = new Ray(transform.position, transform.rotation * direction);
		if(directionReleativeToMax == false)
		{
			checkRay = new Ray(transform.position, direction);
		}
			
		Debug.DrawRay(checkRay.origin, checkRay.direction*distToTrigger, Color.red);
		if(Physics.Raycast(checkRay, out rh, distToTrigger, layerObstacles))
		{	
			if(rh.rigidbody == ignoreRB && ignoreRB != null)
			{
				return;
			}
			distance = Vector3.Distance(transform.position, rh.point);
			collidingWith = rh.collider;
			targetRigidBody  = rh.collider.attachedRigidbody;
			
			
			if(distance < distToTrigger) {
				isTriggered = true;
					
			}
				
		}
	}
		
}
