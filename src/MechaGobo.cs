/*
 * Runs a walking, laser-firing enemy as a timed state machine. ChangeState starts each state's
 * animation and sets stateDuration and nextState, and Update switches to nextState once that time
 * has passed, then runs the current state's per-frame behaviour. Walking drives a
 * ConfigurableJoint's target velocity and reverses at ledges found by CheckDrop or at patrol
 * bounds around the start position. After shootInterval seconds without firing, it turns toward
 * the player object and fires volleys through the two MechaGun references. Hard hits on the dome
 * while the shield is down crack it on the first hit and kill it on the second.
 */
using UnityEngine;
using System.Collections.Generic;

public class MechaGobo : MonoBehaviour
{
	public AudioClip deathExplosionSound;
	public AudioClip glassShatter;
	public AudioClip shieldBounce;
	/// <summary>
	/// Built in Start to exclude the Triggers, Enemies and Max layers, so CheckDrop's ray ignores
	/// anything on them.
	/// </summary>
	LayerMask layerObstacles;

	/// <summary>
	/// directionSign maps right to +1 and left to -1.
	/// </summary>
	public enum Direction {right = 0, left = 1}
	
	public enum MechaGoboState {
		idle,
		walking,
		turningIn,
		turningOut,
		shooting,
		dying,
		dead,
		domeCrackedCooldown
	}

	public Animation meshAnim;
	public MechaGun leftLaser;
	public MechaGun rightLaser;
	public bool completelyStationary;
	/// <summary>
	/// With the defaults, a volley of shotsInVolley shots, each lasting one fireRate, takes about 3
	/// * 0.8 = 2.4 s before walking resumes.
	/// </summary>
	public float shootInterval = 4.0f;
	float timeNotShooting;
	bool didShootThisCycle;
	public float fireRate = 0.8f;
	public int shotsInVolley = 3;
	/// <summary>
	/// Read by OnCollisionStay: a drawing touching the body is deleted only while this is true.
	/// </summary>
	bool footIsDown;
	public float laserSpeed;
	public float laserLength;
	public float laserMaxTravelDistance;
	int currentVolleyCount;
	
	public float maxDropHeight;
	public float maxObstacleHeight;
	public float frontSearchDist;
	
	/// <summary>
	/// Walking is confined to origPosition.x plus or minus maxHorizontalMovement, shifted by
	/// horizontalMovementOffSet. For example, origin 10, range 3 and offset 1 give bounds 8 and 14.
	/// </summary>
	public float maxHorizontalMovement;
	public float horizontalMovementOffSet;
	
	public float moveSpeed;
	public float pushForce;
	/// <summary>
	/// A dome impact counts as a hit only when impactForceSum's magnitude exceeds this.
	/// </summary>
	public float killMagnitude = 1000.0f;
	/// <summary>
	/// Seconds after the first crack before the gobo turns to shoot again.
	/// </summary>
	public float domeCrackedCooldown = 2.0f;
	
	public GameObject gfx;
	
	Vector3 origScale;
	
	Vector3 origPosition;
	
	/// <summary>
	/// A stateDuration of -1 means the state has no timeout. Otherwise Update moves to nextState
	/// once Time.time exceeds stateChangeTime + stateDuration.
	/// </summary>
	private float stateChangeTime = -1.0f;
	private float stateDuration = -1.0f;
	
	MechaGoboState state = MechaGoboState.walking;
	/// <summary>
	/// Direction adopted when turningOut begins.
	/// </summary>
	Direction nextDir;
	public Direction dir;
	/// <summary>
	/// State entered when turningOut's 0.3 s run out.
	/// </summary>
	MechaGoboState afterTurnState;
	MechaGoboState nextState;
	
	bool _isOnGround = false;
	public bool isOnGround
	{
		get 
		{
			return _isOnGround;
		}
	}

	List<Vector3> earlierPositions = new List<Vector3>();

	public int directionSign
	{
		get
		{
			if(dir == Direction.right)
				return 1;
			else
				return -1;
		}
	}
	
	bool shieldOn = false;
	public GameObject shield;
	public UVSpriteSheetAnimator domeGfxSpriteSheet;
	public Collider domeCollider;
	
	void Start()
	{
		layerObstacles = ~(1 << LayerMask.NameToLayer("Triggers") | 1 << LayerMask.NameToLayer("Enemies") | 1 << LayerMask.NameToLayer("Max"));
		origScale = gfx.transform.localScale;
		origPosition = transform.position;
		nextDir = dir;
		// Update checks this for null each frame, so the Destroy in the dead state stops movement
		// without errors.
		moveJoint = (ConfigurableJoint)GetComponent(typeof(ConfigurableJoint));
		meshAnim.Play("idle");
		// A stationary gobo starts shooting, and the shooting case always schedules another shot
		// for it, so it never walks.
		if(completelyStationary)
		{
			ChangeState(MechaGoboState.shooting);
		}
		else
		{
			ChangeState(MechaGoboState.walking);
		}
	}
	
	protected ConfigurableJoint moveJoint;
	
	/// <summary>
	/// Resets the state clock and clears stateDuration, so every case that needs a timeout must set
	/// one. walking, domeCrackedCooldown and dead set none and last until another call changes
	/// state.
	/// </summary>
	void ChangeState(MechaGoboState newState)
	{
		stateChangeTime = Time.time;
		stateDuration = -1.0f;
		state = newState;
		
		switch(state)
		{			
		case MechaGoboState.walking:
			SetShield(false);
			meshAnim.CrossFade("Into walk",0.1f);
			meshAnim.PlayQueued("Walk");

			break;
		case MechaGoboState.turningIn:					
			meshAnim.CrossFade("Turn",0.1f);
			
			stateDuration = 0.1f;
			
			nextState = MechaGoboState.turningOut;			
			
			break;
		case MechaGoboState.turningOut:				
			meshAnim.CrossFade("idle",0.3f);	
			
			stateDuration = 0.3f;
			// dir changes at the start of turningOut, so LateUpdate mirrors the graphics midway
			// through the turn.
			dir = nextDir;
			nextState = afterTurnState;
			break;
		case MechaGoboState.shooting:
			if(completelyStationary)
			{
				SetShield(false);
			}
			else
			{
				SetShield(true);
			}
			didShootThisCycle = false;
			meshAnim.CrossFade("Shoot",0.1f);
			meshAnim.PlayQueued("idle");			
			// Each shooting state fires one shot and lasts fireRate. With shotsInVolley 3, the
			// third entry resets the count and schedules walking; a stationary gobo always
			// schedules another shot.
			stateDuration = fireRate;
			currentVolleyCount += 1;
			if(!completelyStationary && currentVolleyCount >= shotsInVolley)
			{
				currentVolleyCount = 0;
				nextState = MechaGoboState.walking;
			}
			else
			{
				nextState = MechaGoboState.shooting;
			}
			
			break;
		// No timeout is set here; Update raises the shield after 0.2 s and calls FaceMaxAndShoot
		// after domeCrackedCooldown.
		case MechaGoboState.domeCrackedCooldown:
			meshAnim.CrossFade("Dead",0.08f);
			meshAnim.CrossFade("idle",1.0f);
			domeGfxSpriteSheet.Play("Crack");
			Instantiate(brokenGlass, domeCollider.transform.position, Quaternion.identity);
			Tools.PlaySoundEffectAt(glassShatter, domeCollider.transform.position);
			break;
		case MechaGoboState.dying:		
			audio.Stop();
			Tools.PlaySoundEffectAt(deathExplosionSound, transform.position);
			
			
			stateDuration = meshAnim["Dead"].speed = 0.5f;
			meshAnim.CrossFade("Dead",0.05f);
			// Overwrites the value assigned with the clip speed above, so dying lasts 0.7 s before
			// dead.
			stateDuration = 0.7f;
			nextState = MechaGoboState.dead;
			Instantiate(goboPuff, domeCollider.transform.position, Quaternion.identity);
			break;
		// Removing the dome collider, joint and rigidbody stops movement and further dome hits.
		case MechaGoboState.dead:
			Destroy(domeCollider);
			Destroy(moveJoint);
			Destroy(rigidbody);
			break;
		}
		
	}
	
	/// <summary>
	/// Only stores the flag; Update turns the shield model toward it.
	/// </summary>
	void SetShield(bool _shieldOn)
	{		
		shieldOn = _shieldOn;		
	}
	
	public GameObject brokenGlass;
	public GameObject goboPuff; 
	
	int hits = 0;	
	
	void Update()
	{		
		Quaternion _shieldRotation;
		
		if(shieldOn)
		{
			_shieldRotation = Quaternion.Euler(0,180,0);
		}
		else
		{
			_shieldRotation = Quaternion.Euler(0,0,0);
		}
		
		// Eases the shield toward 180 degrees when on or 0 when off, covering a share of deltaTime
		// * 9 of the remaining angle each frame.
		shield.transform.localRotation = Quaternion.Lerp(shield.transform.localRotation, _shieldRotation, Time.deltaTime * 9);
		
		// The timeout check runs before the state switch, so a transition made here gets its new
		// state's behaviour in the same frame.
		if(stateDuration != -1.0f)
		{
			if(Time.time > stateDuration + stateChangeTime)
			{
				ChangeState(nextState);
			}
		}
		
		if(moveJoint != null)
		{
			// Zeroed every frame; only the walking case sets a speed again, so every other state
			// stands still.
			moveJoint.targetVelocity = new Vector3(0,0,0);
		}
		
		switch(state)
		{
		case MechaGoboState.idle:
			timeNotShooting += Time.deltaTime;
			if(timeNotShooting > shootInterval)
			{
				currentVolleyCount = 0;
				ChangeState(MechaGoboState.shooting);
			}
			break;
		case MechaGoboState.walking:
			timeNotShooting += Time.deltaTime;
			if(timeNotShooting > shootInterval)
			{
				// Returns so no movement is applied in the frame the turn or shot starts.
				FaceMaxAndShoot();
				return;
			}
			
			
			if(!meshAnim.isPlaying)
			{
				meshAnim.PlayQueued("Walk");
			}
			
			moveJoint.targetVelocity = new Vector3(moveSpeed * -directionSign,0,0);
			
			// True means no ground ahead, so the gobo turns around.
			if(CheckDrop())
			{
				ChangeDirection();
			}
			
			// Past a patrol bound, the gobo turns back inward; MoveInDirection goes straight to
			// walking if it already faces that way.
			if(transform.position.x > origPosition.x + maxHorizontalMovement+horizontalMovementOffSet)
			{
				MoveInDirection(Direction.left);
			}
			else if(transform.position.x < origPosition.x - maxHorizontalMovement+horizontalMovementOffSet)
			{
				MoveInDirection(Direction.right);
			}
			
			break;
		case MechaGoboState.shooting:
			// Keeps the interval counting from the end of the volley.
			timeNotShooting = 0.0f;
			
			// Fires once per shooting state, after a quarter of the Shoot clip has played;
			// ChangeState clears didShootThisCycle.
			if(didShootThisCycle == false && meshAnim["Shoot"].normalizedTime > 0.25f)
			{
				didShootThisCycle = true;
				
				if(dir == Direction.right)
				{
					rightLaser.Fire(laserSpeed, laserLength, laserMaxTravelDistance);
				}
				else
				{
					leftLaser.Fire(laserSpeed, laserLength, laserMaxTravelDistance);
				}
			}
			
			break;
		case MechaGoboState.domeCrackedCooldown:
			if(Time.time > stateChangeTime + 0.2f)
			{
				SetShield(true);
			}
			
			if(Time.time > stateChangeTime + domeCrackedCooldown)
			{
				// This changes state and ends the cooldown. If there is no player, it returns and
				// is retried every frame.
				FaceMaxAndShoot();
			}
			break;
		}
	}
	
	/// <summary>
	/// Casts down from a point frontSearchDist ahead and maxObstacleHeight above the position, over
	/// maxObstacleHeight + maxDropHeight. Heights 1 and 2, for example, give a 3-unit ray ending 2
	/// below. No hit means a deeper drop and returns true.
	/// </summary>
	bool CheckDrop()
	{
		Vector3 front = transform.position + Vector3.up * maxObstacleHeight + Vector3.right * directionSign * frontSearchDist;
		
		Ray ray = new Ray(front, Vector3.down);
		
		Debug.DrawRay(ray.origin, ray.direction.normalized  * (maxObstacleHeight+maxDropHeight), Color.green);
		
		if(Physics.Raycast(ray, (maxObstacleHeight+maxDropHeight), layerObstacles))
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	void MoveInDirection(Direction _dir)
	{
		MoveInDirection(_dir, MechaGoboState.walking);
	}
	
	/// <summary>
	/// Already facing _dir, it enters the target state directly; otherwise it stores the direction
	/// and state and turns first.
	/// </summary>
	void MoveInDirection(Direction _dir, MechaGoboState _afterTurnState)
	{
		if(dir != _dir)
		{
			nextDir = _dir;
			afterTurnState = _afterTurnState;
			ChangeState(MechaGoboState.turningIn);
		}
		else
		{	
			ChangeState(_afterTurnState);
		}
	}
	
	void ChangeDirection()
	{
		if(dir == Direction.left)
		{
			MoveInDirection(Direction.right);
		}
		else
		{
			MoveInDirection(Direction.left);
		}
	}
	
	/// <summary>
	/// Turns toward the player's x position, then shoots; a distance of exactly 0 counts as right.
	/// </summary>
	void FaceMaxAndShoot()
	{
		if(GameHandler.instance == null || GameHandler.instance.max == null)
		{
			return;
		}
		
		float dist = GameHandler.instance.max.transform.position.x - transform.position.x;

		if(dist < 0)
		{
			MoveInDirection(Direction.left, MechaGoboState.shooting);
		}
		else
		{
			MoveInDirection(Direction.right, MechaGoboState.shooting);	
		}
	}
	
	public void OnCollisionEnter(Collision col)
	{		
		// A dying or dead gobo ignores all collisions.
		if(state == MechaGoboState.dead || state == MechaGoboState.dying)
		{
			return;
		}		
		
		if(col.rigidbody != null)
		{			
			// Touching the player kills the player, unless superMax is set, in which case the gobo
			// dies instead.
			if(GameHandler.instance.max == col.rigidbody.gameObject)
			{
				
				if(SettingsHandler.superMax)
				{		
					ChangeState(MechaGoboState.dying);
				}
				else
				{
					GameHandler.instance.max.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
				}							
			}
		}
		
		// With the shield up, a dome contact only plays the bounce sound. Only the first contact
		// point is checked.
		if(shieldOn && state != MechaGoboState.domeCrackedCooldown)
		{
			if(col.contacts[0].thisCollider == domeCollider || col.contacts[0].otherCollider == domeCollider)
			{
				Tools.PlaySoundEffectAt(shieldBounce, transform.position);
			}
		}
		
		if(!shieldOn && state != MechaGoboState.domeCrackedCooldown)
		{				
			if(col.contacts[0].thisCollider == domeCollider || col.contacts[0].otherCollider == domeCollider)
			{
				
				// A drawing that strikes the dome hard enough is deleted, then the hit counts.
				if(col.impactForceSum.magnitude > killMagnitude)
				{
					if(col.collider.gameObject.layer == LayerMask.NameToLayer ("DrawingColliders"))
					{
						Drawing drawFromCol = (Drawing) Tools.GetComponentInParents(col.collider.gameObject.transform, "Drawing");
		
						drawFromCol.Delete(true);
					}
					HitOnHead(col.impactForceSum.magnitude - killMagnitude);			
				}
			}
		}
	}
	
	/// <summary>
	/// The first hit cracks the dome and the second kills; any later hit changes nothing.
	/// </summary>
	void HitOnHead(float impact)
	{
		hits++;
		
		if(hits == 1)
		{

			ChangeState(MechaGoboState.domeCrackedCooldown);
			
		}
		else if(hits == 2)
		{			
			ChangeState(MechaGoboState.dying);
		}
	}
	
	void  OnCollisionStay(Collision col)
	{		
		if(col.collider.gameObject.layer == LayerMask.NameToLayer ("DrawingColliders") && footIsDown)
		{
			Drawing drawFromCol = (Drawing) Tools.GetComponentInParents(col.collider.gameObject.transform, "Drawing");
		
			drawFromCol.Delete(true);	
		}
	}
	
	void CheckCollisionIsObstacle(Collision col)
	{
	}
	
	void LateUpdate()
	{
		// Left keeps the original x scale and right negates it, mirroring the graphics.
		if(directionSign < 0)
		{
			gfx.transform.localScale = new Vector3(origScale.x, origScale.y, origScale.z);
		}
		else
		{
			gfx.transform.localScale = new Vector3(-origScale.x, origScale.y, origScale.z);
		}
	}
	
	
	
	/// <summary>
	/// During play, the line spans the stored origin without the offset; in the editor, it spans
	/// the current position with the offset.
	/// </summary>
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		
		if(Application.isPlaying)
		{
			Gizmos.DrawLine(origPosition - Vector3.right * maxHorizontalMovement, origPosition + Vector3.right * maxHorizontalMovement);
		}
		else
		{
			Gizmos.DrawLine(transform.position + Vector3.right * (-maxHorizontalMovement+horizontalMovementOffSet), transform.position + Vector3.right * (maxHorizontalMovement+horizontalMovementOffSet));
		}
	}
}
