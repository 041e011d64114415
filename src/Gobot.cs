/*
 * Moves a walking enemy by driving a ConfigurableJoint's target velocity and reverses it at
 * ledges. Each FixedUpdate casts two downward rays to detect ground, switching between WALKING and
 * IN_JUMP and their physics materials. It then drives movement for the current state. DirBlocked
 * does every raycast and leaves its hit in the shared rh field, which FixedUpdate reads to find
 * the rigidbody underfoot. Start must run first to cache the joint and the layer mask.
 */
using UnityEngine;

public class Gobot : MonoBehaviour {
	private LayerMask layerObstacles;
	
	public bool isKillingMax = false;
	public bool onGround = false;
	public bool upBlocked = false;

	
	public Vector3 VectorToMax; // direction towards Max

	public enum States{ LIFTING_DRAWING, WALKING, LOOKING_UP, DUCKING, IN_JUMP, DEAD }
	public float speed = 20;
	public int dir = -1;
	
	public float lookUpTime = 0;	// Amount of time to wait
	public float walkTime = 0;
	private bool isWaitingLookingUp = false;
	public bool chaseMax = false;
	
	public int checkForMaxDir_COUNT_TO = 100;
	public int checkForMaxDir_COUNTER;
	
	private RaycastHit rh;
	
	public int liftCount = 0;
	public int liftCOUNT_TO = 2;

	public int pushForce = 1000000;
	public float timeBeforeDuck = 1;
	public float timeDucking = 1;
	public float killMagnitude = 60;
	public bool waitingToDuck = false;
	private Rigidbody groundRb;
	private int stateDuration = 0;

	public States state = States.WALKING;
	
	
	private ConfigurableJoint moveJoint;
	private JointDrive jointDrive;
	
	public float maxHorizontalMovement = 10f;
	private Vector3 origPos;
	
	public GameObject deathDustPrefab;

	public PhysicMaterial groundMaterial;
	public PhysicMaterial airMaterial;


	
	void Start(){
        origPos = transform.position;
        moveJoint = (ConfigurableJoint)GetComponent(typeof(ConfigurableJoint));
		jointDrive = moveJoint.xDrive;
		// Masks out only the Triggers and Enemies layers, so rays ignore hint triggers and other
		// enemies.
		layerObstacles = ~(1 << LayerMask.NameToLayer("Triggers") | 1 << LayerMask.NameToLayer("Enemies"));
	}

	void OnDisable (){
		StopAllCoroutines();
		// Resetting to WALKING lets a re-enabled enemy resume walking.
		state = States.WALKING;
	}
	

	void FixedUpdate () {
		bool prevOnGround = onGround;
		// Rays start 2 units up at x-3 and x+3 and run 7 down, so ground within 5 units below the
		// pivot counts; either hit is enough.
		onGround = DirBlocked(transform.position+new Vector3(-3,2,0), Vector3.down, 7) || DirBlocked(transform.position+new Vector3(3,2,0), Vector3.down, 7);
		// Turning the drive off and zeroing target velocity stops the joint from pushing while
		// airborne.
		if (!onGround && state == States.WALKING){
			collider.material = airMaterial;
			state = States.IN_JUMP;
			jointDrive.mode = JointDriveMode.None;
			moveJoint.targetVelocity = Vector3.zero;
		}else if (!prevOnGround && onGround && state == States.IN_JUMP){
			collider.material = groundMaterial;
			state = States.WALKING;
		}
		// rh still holds the ground probe's result; the collider is null when both probes missed.
		if (rh.collider != null){
			groundRb = rh.collider.attachedRigidbody;
		}
		switch(state){
			case States.LIFTING_DRAWING:
				break;
			case States.LOOKING_UP:
				break;
			case States.DUCKING:
				break;
			case States.WALKING:
				// Probes down from 5 units ahead; with dir -1 the ray starts at x-5, and no ground
				// within 10 units reverses direction.
				if (dir != 0 && !DirBlocked(transform.position+new Vector3(dir*5,0,0), Vector3.down, 10)){
					dir = -dir;
				}
				if (dir != 0){
					jointDrive.mode = JointDriveMode.Velocity;
					moveJoint.targetVelocity = new Vector3(-dir*10, 0, 0);
				}
				break;
		}
	}
	
	void LiftDrawing(){
	}
	
	/// <summary>
	/// Here dir is the ray direction, not the walking dir field; each call overwrites rh.
	/// </summary>
	private bool DirBlocked (Vector3 pos, Vector3 dir, float dist) {
		Ray ray = new Ray(pos, dir);
		Debug.DrawRay(ray.origin,ray.direction*dist,Color.red);
		if (Physics.Raycast(ray, out rh, dist, layerObstacles)){
			return true;
		}
		return false;
	}
	
	public void OnCollisionEnter(Collision col){
	}
	
	/// <summary>
	/// Shows the horizontal range of plus or minus maxHorizontalMovement around the start position
	/// while playing, or around the current position in the editor.
	/// </summary>
	public void OnDrawGizmos (){
		Gizmos.color = Color.blue;
		if (Application.isPlaying){
			Gizmos.DrawLine(origPos - Vector3.right*maxHorizontalMovement, origPos + Vector3.right*maxHorizontalMovement);
		}else{
			Gizmos.DrawLine(transform.position - Vector3.right*maxHorizontalMovement, transform.position + Vector3.right*maxHorizontalMovement);
		}
	}
}
