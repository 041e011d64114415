/*
 * Drives a patrolling physics enemy through a state machine run in FixedUpdate. It moves the enemy
 * only by setting a ConfigurableJoint's x drive target velocity. Downward raycasts decide whether
 * it walks or falls. Forward raycasts decide whether it turns, lifts or hops a Drawing, or has met
 * Max. A timer cycles it through putting on, wearing and taking off a hat. DirBlocked stores each
 * hit in the shared rh field, which later lines and LiftDrawing read, so the order of raycasts
 * matters.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
	/// <summary>
	/// Mask of every layer except Triggers and Enemies, built in Start; raycasts pass through those
	/// two layers.
	/// </summary>
	LayerMask layerObstacles;
    public bool isKillingMax;
	public bool onGround;
	public bool upBlocked;
    public Vector3 VectorToMax;
    public float lookUpTime;
    public float walkTime;
    bool isWaitingLookingUp;
    public bool chaseMax;
    public int checkForMaxDir_COUNTER;
	public float speed = 20.0f;
	public int dir = -1;
    /// <summary>
    /// Last raycast hit, overwritten by every DirBlocked call; code that reads it must run right
    /// after the raycast it belongs to.
    /// </summary>
    protected RaycastHit rh;
    public int liftCount;
	public int liftCOUNT_TO;
	public int checkForMaxDir_COUNT_TO = 100;
    public bool waitingToDuck;
    /// <summary>
    /// Rigidbody hit by a ground ray, kept while both ground rays miss; LiftDrawing refuses to push
    /// it.
    /// </summary>
    Rigidbody groundRb;

    public enum States
    {
        TURNING,
        LIFTING_DRAWING,
        WALKING,
        PUT_ON_HAT,
        TAKE_OFF_HAT,
        PROTECTED,
        IN_JUMP,
        DEAD,
        KILLING,
        HIT,
        DYING
    };

    public enum Type
    {
        SUBURBIA,
        PIRAT,
        ROBOT
    };

    public States state = States.WALKING;
    public int pushForce = 1000000;
    public float timeBeforeDuck = 1.0f;
    public float timeDucking = 1.0f;
    private int stateDuration;
    public float killMagnitude = 60;
    public float protectedTime = 2.5f;
    public float putOnHatTime = 1.0f;
    public float takeOffHatTime = 0.5f;
    public float putOnHatCycleTime = 15;

    protected float groundDist = 7.0f;
    ConfigurableJoint moveJoint;
    private JointDrive jointDrive;
    public float maxHorizontalMovement;
    private Vector3 origPos;
    public GameObject deathDustPrefab;
    public PhysicMaterial groundMaterial;
    public PhysicMaterial airMaterial;
    public PhysicMaterial hardhatMaterial;
    public GameObject spawnInk;
    public bool spawnInkOnDeath;
    /// <summary>
    /// Hat period in use: putOnHatCycleTime plus a random offset of up to half of it either way.
    /// With 15 it falls between 7.5 and 22.5 seconds, and it is redrawn each time a hat goes on.
    /// </summary>
    private float putOnHatCycleTimeRandomized;
    
    
    private void Start()
    {
        origPos = transform.position;
        pauseMaterial = gameObject.GetComponentInChildren<PauseMaterialSwap>();
        anim = (EvilGoboAnimation)GetComponentInChildren(typeof(EvilGoboAnimation));
        moveJoint = (ConfigurableJoint)GetComponent(typeof(ConfigurableJoint));
        jointDrive = moveJoint.xDrive;
        // NameToLayer gives each layer's index; the two shifted bits are ORed and then inverted,
        // so the mask keeps every other layer.
        layerObstacles = ~((1 << LayerMask.NameToLayer("Triggers")) | (1 << LayerMask.NameToLayer("Enemies")));
        isWaitingLookingUp = true;
        // Delaying the first hat by a random share of one cycle staggers enemies that start
        // together.
        beginPutOnHatTime = Random.Range(0, putOnHatCycleTime) + Time.time;
        putOnHatCycleTimeRandomized = putOnHatCycleTime + Random.Range( -putOnHatCycleTime / 2.0f, +putOnHatCycleTime / 2.0f);
        isStarted = true;
        onStart();
        
    }


    /// <summary>
    /// Hook for subclasses, called once at the end of Start after the joint, animation and hat
    /// timer are set up.
    /// </summary>
    protected virtual void onStart()
    {

    }

    private void OnEnable()
    {
        // Unity calls OnEnable before Start on the first enable, so this guard redraws the hat
        // timer only on later re-enables.
        if (!isStarted)
            return;

        beginPutOnHatTime = Random.Range(0, putOnHatCycleTime) + Time.time;
        putOnHatCycleTimeRandomized = putOnHatCycleTime + Random.Range(-putOnHatCycleTime / 2.0f, +putOnHatCycleTime / 2.0f);
    }

    /// <summary>
    /// A re-enabled enemy starts in WALKING with coroutines cancelled, instead of resuming a hat,
    /// turn or kill state.
    /// </summary>
    void OnDisable() {
        StopAllCoroutines();
        state = States.WALKING;
        isWaitingLookingUp = true;
    }

    protected float beginPutOnHatTime;
    protected EvilGoboAnimation anim;
    private bool isStarted;
    public bool neverPutOnHat = false;
    public Material freezeKillMaterial;
    public Material freezeNormalMaterial;
    private PauseMaterialSwap pauseMaterial;
    public Type type = Type.SUBURBIA;

    private void FixedUpdate()
	{
        var wasOnGround = onGround;
        // Two rays start 3 units either side of the body and 2 up, each groundDist (7) long.
        // Either one hitting counts as ground, so the enemy stays grounded with one foot over an
        // edge.
        onGround = DirBlocked(transform.position + new Vector3(-3, 2, 0), Vector3.down, groundDist) || DirBlocked(transform.position + new Vector3(3, 2, 0), Vector3.down, groundDist);
        // Only WALKING falls into IN_JUMP; other states keep their state while airborne. Drive
        // mode None lets the body move freely until it lands.
        if (!onGround && state == States.WALKING){
            collider.material = airMaterial;
            state = States.IN_JUMP;
            jointDrive.mode = JointDriveMode.None;
            moveJoint.targetVelocity = Vector3.zero;
        }
        else if (!wasOnGround && onGround && state == States.IN_JUMP) {
            collider.material = groundMaterial;
            state = States.WALKING;
        }
		// rh here holds the last ground ray: the right ray if the left one missed, else the left.
		// When both missed, rh.collider is null and groundRb keeps its value.
		if (rh.collider != null)
		{
	  		groundRb = rh.collider.attachedRigidbody;
		}
        // Both freeze materials are reassigned every step, so the kill material shows exactly
        // while the state is KILLING.
        if (state == States.KILLING) {
            pauseMaterial.mats = new [] { freezeKillMaterial };
            pauseMaterial.renderer.material = freezeKillMaterial;
        }
        else {
            pauseMaterial.mats = new[] { freezeNormalMaterial };
            pauseMaterial.renderer.material = freezeNormalMaterial;
        }
        // IN_JUMP, KILLING, HIT, DYING and DEAD have no case, so the drive keeps whatever mode and
        // target were set when that state was entered.
        switch (state)
        {
		case States.TURNING:
			jointDrive.mode = JointDriveMode.Velocity;
            moveJoint.targetVelocity = Vector3.zero;
            // The flip waits for EvilGoboAnimation to reach the last run frame. While that
            // animation does not advance, as in freeze mode, the enemy stays in TURNING.
            if (anim.curFrame == anim.runCycle[1]) {
                dir = -dir;
                state = States.WALKING;
            }
			break;
		case States.LIFTING_DRAWING:
			// Counts fixed steps from the zero set by LiftDrawing; the enemy stands still until
			// the count equals liftCOUNT_TO.
			liftCount ++;
			jointDrive.mode = JointDriveMode.Velocity;
			moveJoint.targetVelocity = Vector3.zero;
			if (liftCount == liftCOUNT_TO)
			{
				state = States.WALKING;
			} 
			break;
        case States.PUT_ON_HAT:
            jointDrive.mode = JointDriveMode.Velocity;
            moveJoint.targetVelocity = Vector3.zero;
            // All hat phases are timed from beginPutOnHatTime. With the defaults 1, 2.5 and 0.5,
            // PROTECTED starts at +1 s, TAKE_OFF_HAT at +3.5 s and WALKING at +4 s.
            if (beginPutOnHatTime + putOnHatTime < Time.time){
                state = States.PROTECTED;
            }
            break;
        case States.PROTECTED:
            jointDrive.mode = JointDriveMode.Velocity;
            collider.material = hardhatMaterial;
            // The hardhat material applies only while nearly still; above a speed of 0.1 the air
            // material is used instead.
            if (rigidbody.velocity.magnitude > 0.1) {
                collider.material = airMaterial;
            }
            moveJoint.targetVelocity = Vector3.zero;
            if (beginPutOnHatTime + putOnHatTime + protectedTime < Time.time)
            {
                state = States.TAKE_OFF_HAT;
            }
            break;
        case States.TAKE_OFF_HAT:
            collider.material = groundMaterial;
            jointDrive.mode = JointDriveMode.Velocity;
            moveJoint.targetVelocity = Vector3.zero;
            if (beginPutOnHatTime + putOnHatTime + protectedTime + takeOffHatTime < Time.time)
            {
                state = States.WALKING;
            }
            break;
        case States.WALKING:
            // The cycle is measured from the start of the last hat, so the hat phases count
            // towards it. Returning here skips the drive write at the end, so PutOnHat's stop
            // reaches the joint on the next step.
            if (!neverPutOnHat && beginPutOnHatTime + putOnHatCycleTimeRandomized < Time.time) {
                putOnHatCycleTimeRandomized = putOnHatCycleTime + Random.Range(-putOnHatCycleTime / 2.0f, +putOnHatCycleTime / 2.0f);
                PutOnHat();
                return;
            }
            // The forward ray is 5.5 long in the facing direction and starts at a random height
            // between -1 and 7 each step, so over several steps it samples the whole body height.
            if (DirBlocked(transform.position + new Vector3(0, Random.Range(-1.0f, 7.0f), 0), Vector3.right*dir, 5.5f)) {
				// Meeting Max only sets the flag here; the change to KILLING happens in
				// OnCollisionEnter.
				if (rh.rigidbody != null && rh.rigidbody.gameObject == GameHandler.instance.max)
                {
                    isKillingMax = true;
                }
				else if (rh.rigidbody != null && rh.rigidbody.gameObject.GetComponent(typeof(Drawing)))
				{
					// LiftDrawing reads the rh just filled by the forward ray. If it refuses, as
					// for the drawing under the enemy, the enemy turns instead.
					if (!LiftDrawing())
					{
	                    StartTurn(-dir);
					}
				}
                else {
                    StartTurn(-dir);
                }
            }
			else if (DirBlocked(transform.position + new Vector3(0, -2, 0), Vector3.right*dir, 2.5f) && rh.rigidbody != null && rh.rigidbody.gameObject.GetComponent(typeof(Drawing)) && !DirBlocked(transform.position + new Vector3(0, -0.5f, 0), Vector3.right*dir, 5.0f)) {
				rigidbody.velocity = new Vector3(0, 10, 0) + rigidbody.velocity;
			}
			// Ground probe 5 units ahead, 10 long. No ground there means an edge, where a chasing
			// enemy halts and any other turns back.
			if (dir != 0 && !DirBlocked(transform.position + new Vector3(dir * 5, 0, 0), Vector3.down, 10))
            {
                if (chaseMax)
                {
                    jointDrive.mode = JointDriveMode.Velocity;
                    moveJoint.targetVelocity = Vector3.zero;
                }
                else
                {
                    StartTurn(-dir);
                }
            }
            // With chaseMax, each time the counter reaches checkForMaxDir_COUNT_TO (100 by
            // default) the enemy turns toward the side Max is on. LiftDrawing also zeroes the
            // counter.
            checkForMaxDir_COUNTER ++;
            if (chaseMax && checkForMaxDir_COUNTER == checkForMaxDir_COUNT_TO)
            {
                VectorToMax = GameHandler.instance.max.transform.position - transform.position;

                checkForMaxDir_COUNTER = 0;
                if (VectorToMax.x < 0) {
                    StartTurn(-1);
                }
                else { 
                    StartTurn(+1);
                }
            }
            // Patrol range clamp: with origPos.x 10 and maxHorizontalMovement 20, the enemy turns
            // to +1 below x -10 and to -1 above x 30.
            if(transform.position.x < origPos.x - maxHorizontalMovement) {
                StartTurn(1);
            }
            if(transform.position.x > origPos.x + maxHorizontalMovement) {
                StartTurn(-1);
            }
			// This also runs when StartTurn set TURNING earlier this step, so the enemy moves for
			// one more step before TURNING zeroes the target.
			if (dir != 0)
			{
				jointDrive.mode = JointDriveMode.Velocity;
				moveJoint.targetVelocity = new Vector3(-dir * speed, 0, 0);
			}
            break;
        }
        // jointDrive is a copy of the joint's drive, so the mode set this step reaches the joint
        // only here: None in the air, where the body then moves freely.
        moveJoint.xDrive = jointDrive;
    }

	/// <summary>
	/// Pushes the Drawing just hit by the forward ray upward and holds the enemy in
	/// LIFTING_DRAWING. The force is pushForce times the drawing's mass times gravity: with
	/// 1000000, mass 2 and gravity -9.81, that gives 19,620,000 upward. It is applied at the hit
	/// point, so an off-centre hit also adds torque. Returns false without acting when the hit body
	/// is groundRb.
	/// </summary>
	protected virtual bool LiftDrawing()
	{
        if (rh.rigidbody == groundRb) {
            return false;
        }
        liftCount = 0;
        rh.rigidbody.AddForceAtPosition(new Vector3(0, pushForce * rh.rigidbody.mass * -Physics.gravity.y, 0), rh.point);
		jointDrive.mode = JointDriveMode.Velocity;
		moveJoint.targetVelocity = new Vector3(0, 0, 0);
		checkForMaxDir_COUNTER = 0;
		state = States.LIFTING_DRAWING;
        return true;
    }
	

	/// <summary>
	/// Casts one ray against layerObstacles and reports whether it hit. As a side effect it
	/// overwrites rh, which callers read afterwards. The ray is also drawn in the scene view.
	/// </summary>
	protected bool DirBlocked(Vector3 pos, Vector3 dir, float dist)
	{
		var ray = new Ray(pos, dir);
		Debug.DrawRay(ray.origin, ray.direction * dist, Color.red);
		if (Physics.Raycast(ray, out rh, dist, layerObstacles)) {
			return true;
		}
		return false;
	}

    /// <summary>
    /// Starts the hat sequence from now. Calls while putting on or wearing the hat are ignored, but
    /// a call during TAKE_OFF_HAT restarts the sequence.
    /// </summary>
    protected void PutOnHat(){
        if (state == States.PUT_ON_HAT || state == States.PROTECTED)
            return;
        jointDrive.mode = JointDriveMode.Velocity;
        moveJoint.targetVelocity = new Vector3(0, 0, 0);
        state = States.PUT_ON_HAT;
        beginPutOnHatTime = Time.time;
    }

    public void OnCollisionEnter(Collision col)
    {
        if (state == States.DEAD) {
            return;
		}
        // Max touching the enemy in any state but DEAD, PROTECTED included, calls OnDeath on Max
        // after 0.25 s. The KILLING check keeps repeat contacts from scheduling it again. With
        // SettingsHandler.superMax the enemy becomes DEAD instead and leaves dust without
        // destroying itself.
        if (col.rigidbody != null && GameHandler.instance.max == col.rigidbody.gameObject) {
            if (SettingsHandler.superMax) {
                state = States.DEAD;
                Instantiate(deathDustPrefab, gameObject.transform.position, Quaternion.AngleAxis(0, Vector3.forward));
                return;
            }
            if (state != States.KILLING) {
                Tools.Invoke("OnDeath", 0.25f, GameHandler.instance.max, true);
                state = States.KILLING;
                jointDrive.mode = JointDriveMode.Velocity;
                moveJoint.targetVelocity = new Vector3(0, 0, 0);
            }
            return;
        }
        if (!neverPutOnHat) {
            if (col.rigidbody != null && state != States.PROTECTED && GameHandler.instance.max == col.rigidbody.gameObject) {
                if (col.contacts[0].point.y > transform.position.y + 1.0f) {
                    PutOnHat();
                    return;
                }
            }
        }
        // Another body landing on top: the first contact must be more than 1 unit above the
        // enemy's origin. A hit of at least killMagnitude (60) kills, and anything weaker only
        // stuns.
        if (col.rigidbody != null && state != States.PROTECTED && state != States.DEAD)
        {
           
            if (col.impactForceSum.magnitude >= killMagnitude && col.contacts != null)
            {
                if (col.contacts[0].point.y > transform.position.y + 1.0f)
                {
                    // The drawing that crushed the enemy is deleted, and Dying runs 0.15 s later
                    // to mark it DEAD and send the score.
                    state = States.DYING;
                    Drawing drawing = (Drawing)col.rigidbody.gameObject.GetComponent(typeof(Drawing));
                    if (drawing != null)
                        drawing.Delete(true);

                    if (moveJoint != null)
                    {
                        moveJoint.targetVelocity = new Vector3(0, 0, 0);
                        jointDrive.mode = JointDriveMode.Velocity;
                    }
                    Tools.Invoke("Dying", 0.15f, gameObject);
                }
            }
            else if (col.impactForceSum.magnitude < killMagnitude && col.contacts != null)
            {
                if (col.contacts[0].point.y > transform.position.y + 1.0f)
                {
                    // HIT ends when EvilGoboAnimation reaches the last hit frame and sets WALKING;
                    // the drawing is bounced up by 40 units per second.
                    state = States.HIT;
                    Drawing drawing = (Drawing)col.rigidbody.gameObject.GetComponent(typeof(Drawing));
                    if (drawing != null) {
                        drawing.gameObject.rigidbody.AddForce(new Vector3(0, 40, 0), ForceMode.VelocityChange);
                    }
                    if (moveJoint != null)
                    {
                        moveJoint.targetVelocity = new Vector3(0, 0, 0);
                        jointDrive.mode = JointDriveMode.Velocity;
                    }
                }
            }
        }
        else if(col.gameObject.GetComponent(typeof(Enemy))) {
            Physics.IgnoreCollision(col.collider, collider);
        }
    }

    void OnCollisionStay(Collision col) {
        if (state == States.DEAD) {
            return;
        }
        // Enemy contacts that persist also have collision between the pair turned off, so enemies
        // pass through each other.
        if (col.gameObject.layer == LayerMask.NameToLayer("Enemies") && col.gameObject.GetComponent(typeof(Enemy))) {
            Physics.IgnoreCollision(col.collider, collider);
        }
 	}


	/// <summary>
	/// Called by name 0.15 s after a crushing hit. It leaves the object in the scene, now DEAD, and
	/// sends one KillGobo score message.
	/// </summary>
	public void Dying()
	{
		state = States.DEAD;
		Message.Instance.Send( "score", "KillGobo", 1f);
        Instantiate(deathDustPrefab, gameObject.transform.position, Quaternion.AngleAxis(0, Vector3.forward));
	}
	

	/// <summary>
	/// Only requests the turn, because dir flips later in the TURNING case. Calls in the same step
	/// still compare against the old dir, and asking for the current dir does nothing.
	/// </summary>
	public void StartTurn(int _dir)
	{
		if (dir == _dir)
			return;
		state = States.TURNING;
		jointDrive.mode = JointDriveMode.Velocity;
		moveJoint.targetVelocity = new Vector3(0, 0, 0);
	}

    /// <summary>
    /// Spawns the death dust and removes the enemy object.
    /// </summary>
    public void OnDeath() {
        Instantiate(deathDustPrefab, gameObject.transform.position, Quaternion.AngleAxis(0, Vector3.forward));
        Destroy(gameObject);
    }

    /// <summary>
    /// Draws the patrol range: around the spawn position while playing, around the current position
    /// in the editor.
    /// </summary>
    public void OnDrawGizmos() {
        Gizmos.color = Color.blue;
        if (Application.isPlaying) {
            Gizmos.DrawLine(origPos - Vector3.right*maxHorizontalMovement, origPos + Vector3.right*maxHorizontalMovement);
        }
        else
        Gizmos.DrawLine(transform.position - Vector3.right * maxHorizontalMovement, transform.position + Vector3.right * maxHorizontalMovement);
    }

}
