/*
 * Drives a physics-based player character. Each UpdateNow call reads input and decides whether the
 * body stands on ground from three short downward rays. It hands that result to
 * MaxStates.setState, then steers the Rigidbody through the branch for the current state: ground
 * movement and jumping, steep-slope sliding, or air control with ledge hanging and climbing.
 * Velocity is steered by adding Acceleration-mode forces equal to a velocity difference divided by
 * 0.01. Hanging, grabbing and climbing are built from HingeJoint components added to and destroyed
 * on this GameObject. Death, respawn, freeze, cannon flight and level completion arrive as public
 * calls that flip the shared flags UpdateNow reads.
 */
using UnityEngine;
public class Max :  MonoBehaviour 
{	
	/// <summary>
	/// Multiplies the sensor offsets set in Start, UpdateNow and SetSensorDirection, so a local
	/// offset of 2.5 becomes 2.5 × 1.8 = 4.5 units.
	/// </summary>
	private float scale = 1.8f;
	
	//direction of input
	public float direction = 1.0f;
	public float draggingForce = 200;
	public int resetRotationModer = 5;
	public int FALL_COUNT_TO = 50;
	private int STUCK_COUNT_TO = 10;
	/// <summary>
	/// Shared with MaxStates.setState, which reads this component's flags. Holds the state,
	/// sub-state, looking direction and the duration counters tested throughout this class.
	/// </summary>
	public MaxStates state = new MaxStates();
	private string debugStr = "";
	private float distToGround = float.MaxValue;
	private const int LEFT = 0;
	private const int RIGHT = 1;
	public float ignoreHangTime = 1.0f;
	public bool inCollision = false;
	public bool hints = true;
	public Material superMaxHead;
	public Material superMaxPants;
	public Material superShirt;
	public Material superShoes;
	public bool settingOff = false;
	public bool onGround = true;
	private bool inGame = false;
	public float resetRotationSpd = 0.025f;
	public float curTargetSpeed = 0.0f;
	/// <summary>
	/// Run and walk speeds are targets along the ground, and the ACC values are added once per
	/// UpdateNow call. With ACC 100 and V 30, the cap is reached on the first call.
	/// </summary>
	public int RUN_V = 30;
	public int RUN_ACC = 100;
	public int WALK_V = 30;
	public int WALK_ACC = 100;
	public int DRAG_V = 1;
	public int DRAG_ACC = 1;
	public int DRAG_FORCE = 1;
	/// <summary>
	/// JUMP_H_V is the air-control speed limit in HandleAirMovement, JUMP_V is the upward speed
	/// each AddJumpingPower call adds, and JUMP_ACC is the horizontal speed added per call in the
	/// air.
	/// </summary>
	public int JUMP_H_V = 60;
	public int JUMP_V = 80;
	public float JUMP_ACC = 2.5f;
	/// <summary>
	/// SETOFF_THRESSHOLD is the JUMP stateDuration at which take-off ends. LAND_THRESSHOLD is how
	/// many grounded calls in a row SetOnGround needs before onGround turns true.
	/// </summary>
	public int SETOFF_THRESSHOLD = 10;
	public int LAND_THRESSHOLD = 2;
	[HideInInspector]
	public bool allowCrazyPhysics = true;
	private float oldVelocityY = 0.0f;
	private float dVelocityY = 0.0f;
	private GameObject frozenMax;
	private MaxAnimator maxAnimator;
	private PaneAnimation maxDieAnimation;
	private PaneAnimation maxSpawnAnimation;
	public GameObject max3dAnimation;
	
	public bool climbingUp = false;
	public bool quickClimb = false;
	private Vector3 climbToPos;
	private Vector3 startClimbPos;
	private Transform climbTarget;
	private Vector3 climbDistRelativeToTarget;
	private Vector3 climbDistRelativeToMax;
	public bool climbDone = false;
	public bool climbMove = false;
	public bool hangInKinematic = false;
	public Vector3 climbMoveTo;
	private bool fallOnBack = false;
	public bool soonToLand = false;
	/// <summary>
	/// One-shot flag: the next RotateAroundFeet call clears it and skips its rotation.
	/// </summary>
	private bool suspendRotateToGroundOneFrame = false;
	private bool inFall = false;
	private int fallCounter = 0;
	private int possibleStuckCounter = 0;
	
	
	public GameObject sensorGO;
	public int actionDir = 1;
	
	public PhysicMaterial inAirMaterial;
	public PhysicMaterial onGroundMaterial;
	
	private CapsuleCollider wheel;
	
	private Vector3 oldVelocity = Vector3.zero;
	
	private Vector3 groundVelocity;
	private Vector3 groundAngVelocity;
	
	public float groundAngle = 0; 
	
	private Vector3 targetVelocity = Vector3.zero;
	
	public bool isReSpawning = false;
	public GameObject hangArm;
	private HingeJoint hangJoint;
	private bool ignoreHanging = false;
	public HingeJoint grabJoint;
	private HingeJoint standJoint;
	private bool isFrozen = false;
	
	private GameObject groundGO;
	private GameObject armSensorsShp;
	private GameObject groundSensor;
	private int feetSensorsActive = 0;
	private int armSensorsActive = 0;
	public MaxSensor armSensors;
	public bool inJump = false;
	
	public bool groundToSteep = false;
	
	public bool isGrabbing = false;
	public bool isHanging = false;
	
	public float horizontal = 0;
	public float vertical = 0;
	public bool action = false;
	public bool jump = false;
	
	public int landCounter = 0;
	
	public int MAX_SLOPE = 40;
	
	private Vector3 drawDebugPoint;
	
	private int triggerLayerId;
	private int drawingsLayerId;
	private int maxLayerId;
	/// <summary>
	/// Built in Start. layerTriggers holds only the Triggers layer, and layerObstacles holds every
	/// layer except Triggers and Drawings. layerGrabObstacles also leaves out the Max layer, so
	/// probes using it never hit Max's own colliders.
	/// </summary>
	private LayerMask layerTriggers, layerObstacles, layerGrabObstacles;
	public GameObject maxCamera;
	public GameObject max2ndRender;
	public bool destroyOnStart;
	
	private GameObject[] feetSensorsShp = new GameObject[2];
	public MaxSensor[] edgeSensors = new MaxSensor[2];
	public MaxSensor[] feetSensors = new MaxSensor[2];
	/// <summary>
	/// Counts consecutive UpdateNow calls spent airborne, slow and overlapping geometry. At
	/// FRAMES_STUCK_COUNT_TO, Max is snapped onto the ground below.
	/// </summary>
	private int framesStuck;
	private int FRAMES_STUCK_COUNT_TO = 50;
	/// <summary>
	/// Position from the previous UpdateNow call. A move of more than 100 units from it triggers
	/// ResetToLastPos, and the zero vector marks it as not yet recorded.
	/// </summary>
	private Vector3 lastPos;
	public float moveDir;
	/// <summary>
	/// Set by run and walk while the ground is not rising. If the next SetOnGround call finds Max
	/// airborne, velocity is cut so running off a crest does not launch Max.
	/// </summary>
	private bool dontAllowFlyingNextFrame;
	private bool clampVelocity;
	public bool immortal;
	public bool inCannon;
	public bool ignoreGroundMovement;
	public float lastJump;
	public float lastHang;
	private float lastDeFrost;
	private GameObject maxCam;
	[HideInInspector]
	public bool onScreen = true;
	public Vector3 lastJumpPos = Vector3.zero;
	/// <summary>
	/// Windows in seconds, measured with Time.realtimeSinceStartup against lastJump and lastHang.
	/// Within them, OnFreeze undoes a jump or a climb start.
	/// </summary>
	private float CANCEL_JUMP_TIME = 0.1f;
	private float CANCEL_HANG_TIME = 0.1f;
	
	public void Awake()
	{
		//first time in level.
		if (GameObject.Find("max2ndRender") == null)
		{	
			GameObject secondRender = (GameObject) GameObject.Instantiate(max2ndRender);
			secondRender.name = "max2ndRender";
		}
		
		// Each Max gets its own camera instance as a child at its origin. Start registers it with
		// GameHandler only when no camera is registered yet.
		maxCam = (GameObject)GameObject.Instantiate(maxCamera);					
		maxCam.transform.parent = this.gameObject.transform;
		maxCam.transform.localPosition = Vector3.zero;
	}
	public void Start() 
	{
		if (GameHandler.instance.maxCamera == null)
		{
			GameHandler.instance.maxCamera = maxCam;
		}
		
		// Locks rotation about X and Y and movement along Z, so the body stays in the XY plane and
		// can tilt only about Z.
		rigidbody.constraints =	RigidbodyConstraints.FreezeRotationX
								| RigidbodyConstraints.FreezeRotationY
								| RigidbodyConstraints.FreezePositionZ;
		
		// With destroyOnStart set, Start stops here. No sensors, layer masks, listeners or
		// animation references are set up, so the rest of the class cannot run on this object.
		if (destroyOnStart)
		{
			return;
		}
		
		Message.Instance.Listen("freeze",this);
		Message.Instance.Listen("startFade",this);
		bool introcomplete = true;
		targetVelocity = Vector3.zero;
		frozenMax = transform.FindChild("FrozenMax").gameObject;
		frozenMax.renderer.enabled = false;
		
		maxDieAnimation = (PaneAnimation)transform.FindChild("MaxDieAnimation").gameObject.GetComponent(typeof(PaneAnimation));
		maxDieAnimation.Hide();
		
		maxSpawnAnimation = (PaneAnimation)transform.FindChild("MaxSpawnAnimation").gameObject.GetComponent(typeof(PaneAnimation));
		if (!introcomplete)
		{
			maxSpawnAnimation.Hide();
		}
		
		max3dAnimation = transform.FindChild("RenderPlane").gameObject;
		max3dAnimation.renderer.enabled = false;
		
        maxAnimator = (MaxAnimator) 
			GameObject.Find("max3D").gameObject.GetComponent(typeof(MaxAnimator));
		
		maxLayerId 		= LayerMask.NameToLayer("Max");
		triggerLayerId = LayerMask.NameToLayer("Triggers");
		drawingsLayerId = LayerMask.NameToLayer("Drawings");
		
		// Layer masks are bit sets: shifting 1 by a layer index selects that layer, and ~ selects
		// all the others.
		layerTriggers = 1 << triggerLayerId;
		
		layerObstacles			= ~((1 << triggerLayerId) | (1 << drawingsLayerId));
		layerGrabObstacles		= ~((1 << triggerLayerId) | (1 << drawingsLayerId) | (1 << maxLayerId));
		
		hangArm = transform.FindChild("HangArms").gameObject;
		float hangArmY = 3.6f;
		MaxSensor ms;
		
		Rigidbody rb = (Rigidbody) gameObject.GetComponent(typeof(Rigidbody));
		rb.useConeFriction = true;
		
		float heightCorrection = 0.2f;
		rb.freezeRotation = true;
		
		sensorGO = new GameObject("Sensors");
		sensorGO.transform.parent = transform;
		sensorGO.transform.position = transform.position;
		
		// Creates two downward feet sensors that trigger within 6 units. UpdateNow moves them back
		// each call to 1.5 × scale below the centre, spread 0.05 to either side.
		for(int i = 0; i < 2; i++)
		{
			feetSensorsShp[i] = new GameObject("feetSensor"+(i+1));
			feetSensorsShp[i].transform.parent = sensorGO.transform;
			
			ms = (MaxSensor)feetSensorsShp[i].AddComponent(typeof(MaxSensor));
			feetSensors[i] = ms;
			
			feetSensors[i].directionReleativeToMax = false;
			ms.distToTrigger = 6;
			ms.direction = Vector3.down;
			
			if (i == 0)
			{
				feetSensorsShp[i].transform.localPosition = new Vector3(0, -2.5f, 0) * scale;
			} 
			else 
			{
				feetSensorsShp[i].transform.localPosition = new Vector3(0, -2.5f, 0) * scale;
			}
			
		}
		
		armSensorsShp = new GameObject("armSensor");
		armSensorsShp.transform.parent = sensorGO.transform;
		
		ms = (MaxSensor)armSensorsShp.AddComponent(typeof(MaxSensor));
		armSensors = ms;
		ms.distToTrigger = 4;
		ms.direction = Vector3.right;
		
		// The arm sensor starts facing right at x = 0.5 × 1.8 = 0.9 and y = (-3.8 + 3.6) × 1.8 =
		// -0.36. SetSensorDirection mirrors its x for the current looking direction.
		armSensorsShp.transform.localPosition = new Vector3(0.5f, -3.8f + hangArmY,0) * scale;
		
		// Must run after armSensors and hangArm exist, because it repositions both.
		SetSensorDirection();
		
		state.SetStateIdle();
		
		FollowTarget2D fT = (FollowTarget2D)max3dAnimation.GetComponent(typeof(FollowTarget2D));
		fT.target = GameObject.Find("Bip01").transform;
		
	}
	public void OnFreeze()
	{
		// The frozen sprite is shown only when Max is not respawning and the spawn animation is
		// not visible.
		if (!isReSpawning && !maxSpawnAnimation.renderer.enabled)
		{
			frozenMax.renderer.enabled = true;
		}
		
		// Applies only in the MOVE scheme after the first 2 s of runtime. A freeze within
		// CANCEL_JUMP_TIME of the last jump puts Max back at lastJumpPos, grounded and idle with
		// zero velocity. A freeze within CANCEL_HANG_TIME of the last climb start puts Max back
		// into hanging.
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE
		    && Time.realtimeSinceStartup > 2.0f
			)
		{
			if (Time.realtimeSinceStartup - lastJump < CANCEL_JUMP_TIME)
			{
				settingOff = false;
				
				landCounter = 100;
				soonToLand = false;
				onGround = true;
				inJump = false;
				
				state.SetStateIdle();
				
				// Leaves both durations far above the small values that UpdateNow compares them
				// against.
				state.stateDuration = 1000000;
				state.subStateDuration = 100000;
				
				transform.position = lastJumpPos;
				
				transform.rigidbody.velocity = Vector3.zero;
				
				maxAnimator.UpdateAnimation();
			}
			else if (Time.realtimeSinceStartup - lastHang < CANCEL_HANG_TIME)
			{
				isHanging = true;
				climbingUp = false;
				ignoreHanging = false;
				maxAnimator.UpdateAnimation();
			}
		}
		
	}
	public void OnDefrost() 
	{
		frozenMax.renderer.enabled = false;
		// This timestamp makes UpdateNow ignore jump and vertical input for 0.25 s after a defrost
		// in the MOVE scheme.
		lastDeFrost = Time.realtimeSinceStartup;
	}
	
	public void OnCollisionStay(Collision col)
	{
		inCollision = true;
	}
	public void SetOnGround(bool _onGround)
	{
		if (_onGround) 
		{ 
			// Counts grounded calls in a row; any airborne call resets it to 0.
			landCounter ++;
			// Slope in degrees between the two feet sensor hit points. Hits at (0,0) and (1,1)
			// give atan2(1,1) = 45.
			groundAngle = 180 / Mathf.PI *
					Mathf.Atan2(feetSensors[1].rh.point.y - feetSensors[0].rh.point.y, feetSensors[1].rh.point.x - feetSensors[0].rh.point.x);
			
			// With LAND_THRESSHOLD 2, onGround turns true on the third grounded call in a row. The
			// land sound plays only on the false-to-true change.
			if (landCounter > LAND_THRESSHOLD)
			{
				if (!onGround)
				{
					GameHandler.instance.maxSounds.land = true;
				}
				onGround = true;
				Vector3 tempGroundVelocity = new Vector3();
				Vector3 tempGroundAngVelocity = new Vector3();
				
				if (feetSensors[0].isTriggered && feetSensors[0].targetRigidBody != null)
				{
					// Ground motion is the velocity of the supporting body at a point 6 units
					// below Max's centre, which includes the body's spin.
					tempGroundVelocity = feetSensors[0].targetRigidBody.GetPointVelocity(transform.position + (6 * Vector3.down));
					tempGroundAngVelocity = feetSensors[0].targetRigidBody.angularVelocity;
					groundGO = feetSensors[0].targetRigidBody.gameObject;
				}
				
				if (feetSensors[1].isTriggered && feetSensors[1].targetRigidBody != null)
				{
					// The second foot's body replaces the first reading only when the speed
					// already read exceeds Max's own speed.
					if (tempGroundVelocity.magnitude > rigidbody.velocity.magnitude)
					{
						tempGroundVelocity = feetSensors[1].targetRigidBody.GetPointVelocity(transform.position + (6 * Vector3.down));
						tempGroundAngVelocity = feetSensors[1].targetRigidBody.angularVelocity;
						groundGO = feetSensors[1].targetRigidBody.gameObject;
					}
				}
				
				// Keeps the previous ground vertical speed before groundVelocity is overwritten
				// below.
				oldVelocityY = groundVelocity.y;
				
				
				ignoreGroundMovement = false;
				
				if (groundGO != null && groundGO.GetComponent<Drawing>() != null)
				{
					// A Drawing moving slower than 10 counts as still. HandleGroundMovement then
					// ignores its x velocity when Max is blocked in front.
					ignoreGroundMovement = groundGO.GetComponent<Drawing>().actualVelocity.magnitude < 10 ? true : false;
				}
				
				groundVelocity = tempGroundVelocity;
				
				groundAngVelocity = tempGroundAngVelocity;
				
				// Rising ground flings Max upward. A bouncy surface rising faster than 10 sets
				// Max's vertical speed to 1.75 times the ground's. Any other surface rising faster
				// than 40 sets it to 1.5 times, so ground at 50 gives 75. Surfaces with
				// diasableCrazyPhysics and the first state frame are skipped.
				if (groundGO != null && allowCrazyPhysics)
				{
					ObjectAttributes oA = (ObjectAttributes)groundGO.GetComponent(typeof(ObjectAttributes));
					if ((oA != null && !oA.diasableCrazyPhysics) || oA == null)
					{
						if (oA != null && oA.bouncyUnderground && groundVelocity.y > 10.0d && state.stateDuration > 1) 
						{
							Vector3 oVel = new Vector3(rigidbody.velocity.x, (groundVelocity.y * 1.75f), rigidbody.velocity.z);
							// Dividing the velocity difference by 0.01 in Acceleration mode means
							// a 0.01 s physics step reaches the target velocity in one step. The
							// same pattern recurs throughout this class.
							rigidbody.AddForce((oVel - rigidbody.velocity) / 0.01f , ForceMode.Acceleration);
						}
						else if (groundVelocity.y > 40.0d && state.stateDuration > 1) 
						{
							Vector3 oVel = new Vector3(rigidbody.velocity.x, (groundVelocity.y * 1.5f), rigidbody.velocity.z);
							rigidbody.AddForce((oVel - rigidbody.velocity) / 0.01f , ForceMode.Acceleration);
						}
					}
				}
			}
			
			dontAllowFlyingNextFrame = false;
		}
		else
		{
			
			
			// Run or walk set this flag on the previous call. Losing ground right after halves
			// horizontal velocity and cuts vertical velocity to a third. The two-argument Vector3
			// also zeroes z.
			if (dontAllowFlyingNextFrame && !inCannon)
			{
				Vector3 oVel = new Vector3(rigidbody.velocity.x / 2.0f, rigidbody.velocity.y / 3);
				rigidbody.AddForce((oVel - rigidbody.velocity) / 0.01f , ForceMode.Acceleration);
			}
			
			dontAllowFlyingNextFrame = false;
			if (!onGround)
			{
				// Falling during the first state frame after losing ground cuts horizontal speed
				// to a third.
				if (rigidbody.velocity.y < 0 && state.stateDuration < 2)
				{
					Vector3 oVel = new Vector3(rigidbody.velocity.x / 3, rigidbody.velocity.y);
					rigidbody.AddForce((oVel - rigidbody.velocity) / 0.01f , ForceMode.Acceleration);
				}	
			}
			onGround = false;
			landCounter = 0;
		}
	}
	
	public void Activate3dModel()
	{
		Tools.ActivateRendererInChildren(max3dAnimation);
	}
	/// <summary>
	/// inGame gates UpdateNow: while it is false, UpdateNow returns right after the level-complete
	/// block. These handlers pair it with the body's kinematic flag.
	/// </summary>
	private void HandleBeginGame()
	{
		maxSpawnAnimation.Hide();
		
		rigidbody.isKinematic = false;
		inGame = true;
	}
	private void HandleResumeGame()
	{
		rigidbody.isKinematic = false;
		maxSpawnAnimation.Hide();
		inGame = true;
	}
	private void HandleEndGame()
	{
		rigidbody.isKinematic = true;
		inGame = false;
	}
	
	public void Update()
	{
		if (GameHandler.instance == null || !GameHandler.instance.inGame)
		{
			return;
		}
		
		// In the editor or in cheat mode, arrow keys or a D-pad teleport Max 10 units per frame on
		// each axis. The first move makes Max immortal, and MakeMortal runs 2 s later. A move
		// after that makes Max immortal again.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || SaveHandler.Instance.CheatMode)
		{
			Vector3 p = transform.position;
			if (Input.GetKey(KeyCode.LeftArrow)
			    || InputHandler.instance.GetDPadAllJoysticks().x < 0
				){ p -= 10 * Vector3.right; }
			if (Input.GetKey(KeyCode.RightArrow) || InputHandler.instance.GetDPadAllJoysticks().x > 0 ) { p += 10 * Vector3.right; }
			if (Input.GetKey(KeyCode.UpArrow) || InputHandler.instance.GetDPadAllJoysticks().y > 0 ) { p += 10 * Vector3.up; }
			if (Input.GetKey(KeyCode.DownArrow) || InputHandler.instance.GetDPadAllJoysticks().y < 0) { p -= 10 * Vector3.up; }
			
			if (p != transform.position)
			{
				if (!this.immortal)
				{
					this.immortal = true;
					
					Tools.Invoke("MakeMortal", 2.0f, this.gameObject);
				}
				transform.position = p;
			}
			
		}
		
		if (isReSpawning || state.state == MaxStates.States.LEVEL_COMPLETE)
		{
			return;
		}
		
		// Hides the 3D model's renderers on entering freeze mode and restores them on leaving.
		// isFrozen makes each switch happen once.
		if (GameHandler.instance.freezeMode && !isFrozen)
		{
			isFrozen = true;
			Tools.DeActivateRendererInChildren(max3dAnimation);
		}
		else if (!GameHandler.instance.freezeMode && isFrozen)
		{
			isFrozen = false;
			Tools.ActivateRendererInChildren(max3dAnimation);
		}
		
	}
	
	public void UpdateNow()
	{
        // Stuck detection runs only while Max is airborne, not hanging or climbing, and not
        // kinematic.
        if (GameHandler.instance.inGame && inGame && !onGround 
			&& !isHanging 
		    && !climbMove 
			&& !climbingUp
		    && !rigidbody.isKinematic 
		   )
		{
			
			// Counts as stuck when vertical speed is under 10 and a capsule of radius 1.8,
			// spanning 6 units above and below the centre, overlaps geometry. After 50 such calls
			// in a row, Max is placed on the ground under it with zero velocity.
			if (Mathf.Abs(rigidbody.velocity.y) < 10 && Physics.CheckCapsule(transform.position+ 6 * Vector3.up, transform.position + 6 * Vector3.down, 1.8f, layerGrabObstacles))
			{
				framesStuck ++;
				if (framesStuck == FRAMES_STUCK_COUNT_TO)
				{
					
					Debug.DrawLine(transform.position + 6 * Vector3.up, transform.position + 6 * Vector3.down);
					transform.position = FindFeetOnGroundPosition(transform.position);
					
					rigidbody.velocity = Vector3.zero;
					
					onGround = true;
					
					framesStuck = 0;
				}
			}
			else
			{
				framesStuck = 0;
			}
			
		}
		else
		{
			framesStuck = 0;
		}
		
		// On level completion, each call shrinks the model by 0.05, turns it 10° and moves it 10%
		// of the way to the end zone. From scale 1 this takes 20 calls. After that the HUD exits,
		// the end screen is created and this object is destroyed.
		if (state.state == MaxStates.States.LEVEL_COMPLETE)
		{
			GameHandler.instance.inGame = false;
			rigidbody.isKinematic = true;
			
			if (max3dAnimation.transform.localScale.x > 0)
			{
				max3dAnimation.transform.localScale -= new Vector3(0.05f, 0.05f);
				max3dAnimation.transform.Rotate(new Vector3(0,0,10));
				FollowTarget2D ftt = (FollowTarget2D)max3dAnimation.GetComponent(typeof(FollowTarget2D));
				
				ftt.enabled = false;
				max3dAnimation.transform.position += (GameHandler.instance.endZone.transform.position - max3dAnimation.transform.position) * 0.1f;
			}	
			else
			{ 
				HudScreen hudscr =  MenuHandler.instance.GetComponent<HudScreen>();
				
				if (hudscr != null)
				{
					hudscr.Exit();
				}
				System.GC.Collect();
				
				EndlevelScreen.Create();
				
				Destroy(this.gameObject);
			}
			maxAnimator.UpdateAnimation();
			return;
		}
		
		if (!inGame) { return; }
		// Pressing K kills Max through OnDeath.
		if (Input.GetKey(KeyCode.K)) { OnDeath(); }
		
		// quickClimb is cleared when no climb move is pending, no climb is done and no hang joint
		// remains.
		if (quickClimb && !climbMove && !climbDone && hangJoint == null)
		{
			quickClimb = false;
		}
		
		// Outside the activity area, Max gets no target velocity, clamping is turned off and all
		// control is skipped for this call.
		if (GameHandler.instance.activityArea != null && !Tools.BoundsIntersect(GameHandler.instance.activityArea.bounds, collider.bounds))
		{
			targetVelocity = Vector3.zero;
			clampVelocity = false;
			onScreen = false;
			return;
		} 
		else
		{
			onScreen = true;
		}
		
		// Starts from the current velocity, so a branch that does not set a target keeps
		// horizontal motion when SetVelocity runs.
		targetVelocity = rigidbody.velocity;
		
		if (rigidbody.isKinematic) 
		{
			return;
		}
		
		if (isReSpawning)
		{
			return;
		} 
		
		
		// A move of more than 100 units between calls is undone by ResetToLastPos.
		if (lastPos != Vector3.zero && Vector3.Distance(transform.position, lastPos) > 100)
		{
			ResetToLastPos();
		}
		
		
		lastPos = transform.position;
		
		
		// Locked controls zero every input instead of keeping the last values.
		if (GameHandler.instance.lockControls)
		{
			horizontal = 0;
			vertical = 0;
			action = false;
			jump = false;
		}
		else
		{
			horizontal = InputHandler.instance.movementVector.x;
			vertical = InputHandler.instance.movementVector.y;
			action = InputHandler.instance.grab.isDown;
			// For 0.25 s after a defrost in the MOVE scheme, jump and vertical input are ignored.
			if (Time.realtimeSinceStartup - lastDeFrost < 0.25f && SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE)
			{
				jump = false;
				vertical = 0;
			}
			else
			{
				jump = InputHandler.instance.jump.isDown;
			}
		}
		
		// Feet sensors go back each call to 1.5 × 1.8 = 2.7 below the centre, then spread 0.05
		// left and right in world space.
		for (int i = 0; i < 2; i++)
		{
			feetSensorsShp[i].transform.localPosition = new Vector3(0 , -1.5f ,0) * scale;
			if (i == 0)
			{
				feetSensorsShp[i].transform.position += new Vector3(-0.05f, 0.0f ,0);
			}
			if (i == 1)
			{
				feetSensorsShp[i].transform.position += new Vector3(0.05f, 0.0f ,0);
			}
		}
		
		
		Ray ray1, ray2, ray3;
		
		// Three rays start 4 units below the centre along Max's own axes, at -0.7, 0 and 0.7
		// across. Each probes 4 units straight down.
		ray1 = new Ray(transform.position + transform.rotation * new Vector3(-0.7f, -4.0f, 0.0f), Vector3.down);
		ray2 = new Ray(transform.position + transform.rotation * new Vector3(0.0f, -4.0f, 0.0f), Vector3.down);
		ray3 = new Ray(transform.position + transform.rotation * new Vector3(0.7f, -4.0f, 0.0f), Vector3.down);
		
		int groundRayHits = Physics.Raycast(ray1, 4.0f, layerGrabObstacles) ? 1 : 0;
		groundRayHits +=Physics.Raycast(ray2, 4.0f, layerGrabObstacles) ? 1 : 0;
		groundRayHits +=Physics.Raycast(ray3, 4.0f, layerGrabObstacles) ? 1 : 0;
		
		// A 5-unit horizontal line through the centre detects a wall or steep face at body height.
		bool verticaleToSteep = Physics.Linecast(transform.position + Vector3.left * 2.5f, transform.position + Vector3.right * 2.5f, layerGrabObstacles);
		
		Debug.DrawRay(ray1.origin, ray1.direction * 3, Color.yellow);
		Debug.DrawRay(ray2.origin, ray2.direction * 3, Color.yellow);
		Debug.DrawRay(ray3.origin, ray2.direction * 3, Color.yellow);
		
		Debug.DrawLine(transform.position + Vector3.left * 2.5f, transform.position + Vector3.right * 2.5f);
		
		// Grounded needs one ray hit with no wall at body height, or at least two ray hits. While
		// setting off from a jump or during a quick climb, Max always counts as airborne.
		if (!settingOff && !quickClimb && ((groundRayHits >= 1 && !verticaleToSteep) || groundRayHits >= 2))
		{
			
			SetOnGround(true);
		}
		else
		{
			SetOnGround(false);
		}
		
		
		// While hanging or climbing, the input direction is not updated.
		if (!isHanging && !climbingUp)
		{
			direction = horizontal;
		}
		// setState reads this component and picks the state and sub-state that the branches below
		// act on.
		state.setState(this);
		GameHandler.instance.maxSounds.run = false;
		
		// A climb whose target has been destroyed turns into a downward jump.
		if (state.subState == MaxStates.SubStates.JUMP_CLIMB || state.subState == MaxStates.SubStates.JUMP_QUICK_CLIMB)
		{
			if (climbTarget == null)
			{
				climbingUp = false;
				climbDone = false;
				RemoveHangingJoint();
				state.state = MaxStates.States.JUMP;
				state.subState = MaxStates.SubStates.JUMP_DOWN;	
				maxAnimator.UpdateAnimation();
			}
		}
		
		// A blocked climb destination puts Max back into hanging.
		if (state.subState == MaxStates.SubStates.JUMP_CLIMB && Physics.CheckCapsule(climbMoveTo + Vector3.down, climbMoveTo + Vector3.up, 2f, layerGrabObstacles))
		{
			climbingUp = false;
			isHanging = true;
			return;
		}
		
		// ClimbDone sets climbMove, and the next call teleports Max through
		// MoveToHereOnNextFixedUpdate. A climb therefore finishes over two calls.
		if (climbDone)
		{
			climbDone = false;
			ClimbDone();
			return;
		}
		
		if (climbMove)
		{
			MoveToHereOnNextFixedUpdate(climbMoveTo);
			return;
		}
		
		
		maxAnimator.UpdateAnimation();
		
		
		if (!onGround)
		{
			// In the air, holding action or tilting more than 30° either way keeps the previous
			// looking direction.
			if (action || (transform.rotation.eulerAngles.z > 30 && transform.rotation.eulerAngles.z < 330))
			{
				state.lookingDir = state.lastLookingDir;
			}
		}
		// SetSensorDirection runs only when the looking direction changed.
		if (state.lookingDir != state.lastLookingDir)
		{
			SetSensorDirection();
		}
		
		// Being on the ground ends any hang and clears the jump.
		if (onGround)
		{
			RemoveHangingJoint();	
			inJump = false;
		}
		
		// Releasing action drops a grab unless a climb is under way.
		if (!action && !climbingUp)
		{
			RemoveGrabbingJoint();			
		}
		if (state.state == MaxStates.States.ON_GROUND)
		{
			// stateDuration 1 marks the first ground frame, when the ground material and clamping
			// are applied.
			if (state.stateDuration == 1)
			{
				SetGroundConditions();
			}
			
			if(!feetSensors[0].isTriggered && feetSensors[0].isTriggered)
			{
				collider.material = inAirMaterial;
			}
			
			// A slide holds Max still for its first 9 sub-state frames. It then sends Max at RUN_V
			// in the looking direction and sets the sub-state counter to 10000.
			if (state.subState == MaxStates.SubStates.ON_GROUND_SLIDE)
			{
				clampVelocity = true;
				GameHandler.instance.maxSounds.stop = true;
				if (state.subStateDuration < 10)
				{
					targetVelocity = new Vector3(0, 0,0) ;
				}
				else
				{
					curTargetSpeed = RUN_V;
					targetVelocity = new Vector3((int)state.lookingDir * curTargetSpeed, 0, 0) ;
					state.subStateDuration = 10000;
				}
				SetVelocity();
			}
			else
			{
				clampVelocity = true;
				HandleGroundMovement();
				
				if (isGrabbing)
				{
					if (grabJoint != null && grabJoint.connectedBody == null)
					{
						RemoveGrabbingJoint();
					}
					HandleSensorRotation();
					
				}
				else if (!isGrabbing)
				{
					
					// Jumping is allowed only after LAND_THRESSHOLD + 5 = 7 frames on the ground.
					if (state.stateDuration > LAND_THRESSHOLD + 5)
					{
						HandleJump();
					}
					HandleSensorRotation();
					if (armSensors.isTriggered) {
						HandleGrab();
						ShowGrabHint();
					}
				}
				SetVelocity();
			}
		}
		else if (state.state == MaxStates.States.SLOPE_TOO_STEEP)
		{
			GameHandler.instance.maxSounds.slide = true;
			HandleSensorRotation();
			// Signed tilt in degrees, so 350 becomes -10.
			float euZ = (transform.localRotation.ToEulerAngles().z * Mathf.Rad2Deg);
			if (euZ > 180) { euZ-= 360; }
			if (euZ < 0)
			{ 
				actionDir = -1;
			}
			else
			{
				actionDir = 1;
			}
			
			// Input against the tilt (right on a negative tilt, left on a positive) lets Max walk
			// and jump. Otherwise clamping is off, so SetVelocity returns at once and the in-air
			// material lets Max slide.
			if ((direction > 0 && euZ < 0)
			    ||  (direction < 0 && euZ >= 0)) 
			{
				HandleGroundMovement();
				
				if (state.stateDuration > 1)
				{
					HandleJump();
				}
				
			}
			else
			{
				clampVelocity = false;
				SetVelocity();
				
				collider.material = inAirMaterial;
			}
		}
		
		if (state.state == MaxStates.States.JUMP) 
		{
			if (action || (jump && !isHanging && !climbingUp && rigidbody.velocity.y > 0))
			{
				HandleQuickClimb();
			}
			
			if (state.stateDuration == 1)
			{
				SetAirConditions();
			}
			
			// During take-off, holding jump adds another boost at state frame 5. At
			// SETOFF_THRESSHOLD (10), setting off ends and ground detection can report ground
			// again.
			if (state.subState == MaxStates.SubStates.JUMP_SETOFF && settingOff)
			{
				if (jump && state.stateDuration < SETOFF_THRESSHOLD)
				{
					if (state.stateDuration == 5)
					{ AddJumpingPower(); }
				}
				else if (state.stateDuration == SETOFF_THRESSHOLD)
				{
					settingOff = false;
				}
			}
			
			if (isGrabbing)
			{
				RemoveGrabbingJoint();
			}
			
			if (isHanging)
			{
				// A hang joint whose body has gone ends the hang. Hanging on geometry without a
				// body never had a connected body, so it is exempt.
				if (hangJoint != null && hangJoint.connectedBody == null && !hangInKinematic)
				{
					RemoveHangingJoint();
					ignoreHanging = false;
					return;	
				}
				
				int hangingDir = state.lastLookingDir == MaxStates.Direction.LEFT ? -1 : 1;
				
				// A ray from 5 units above the centre reaches 4 units toward the ledge. Any hit
				// means something blocks the space above the ledge, and the hang ends.
				Ray ray = new Ray(transform.position + Vector3.up * 5, Vector3.right * hangingDir);
				
                Debug.DrawRay(ray.origin, ray.direction * 4, Color.yellow);
                
				if (Physics.Raycast(ray, 4.0f, layerGrabObstacles))
				{
					RemoveHangingJoint();
					return;
				}
				else
				{
					ShowClimbHint();
					
					// Down input below -0.2, or a grab press in the MOVE scheme, lets go. Up or
					// jump starts a climb once JUMP_HANGING has lasted more than 5 frames.
					if (vertical < 0 - 0.2f 
					    || (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE 
					         && InputHandler.instance.grab.onDown))
					{
						
						RemoveHangingJoint();
					}
					else if (vertical > 0 || jump)
					{
						if (state.subState == MaxStates.SubStates.JUMP_HANGING && state.subStateDuration > 5)
						{
							StartClimbingUp();
						}
					}
				}
			}
			else if (action || (jump && !isHanging && !climbingUp && (rigidbody.velocity.y > 0)))
			{
				HandleQuickClimb();
			}
			
			// HandleHang may attach Max during this call. When it does, rotation reset and air
			// movement are skipped.
			if (!isHanging && !climbingUp)
			{
				soonToLand = false;
				HandleHang();
				if (isHanging)
				{
					return;
				}
				
				resetRotation();
				HandleAirMovement();
				
				
				// While falling, any hit within 15 units below sets soonToLand.
				if (rigidbody.velocity.y < 0)
				{
					Ray landRay = new Ray(transform.position, Vector3.down);
					for (int ii = 0; ii < 1; ii++)
					{
						Debug.DrawRay(landRay.origin, landRay.direction * 15, Color.yellow);
					}
					RaycastHit rh = new RaycastHit();
					
					if (Physics.Raycast(landRay, out rh, 15.0f, layerObstacles))
					{
						soonToLand = true;
					}
				}
				
			}
		}
		// Both are refreshed per call; OnCollisionStay sets inCollision again during the physics
		// step.
		oldVelocity = rigidbody.velocity;
		inCollision = false;
	}
	public void ClimbDone()
	{
		RemoveHangingJoint();
		ignoreHanging = false;
		int hangingDir = state.lastLookingDir == MaxStates.Direction.LEFT ? -1 : 1;
		if (climbTarget == null)
		{
			return;
		}
		
		// The ledge point is stored in the target's local space. TransformPoint therefore returns
		// where the ledge is now, even if the target moved or turned while Max hung.
		Vector3 moveTo = climbTarget.TransformPoint(climbDistRelativeToTarget);
		
        // Quick climbs end 6.5 up and 2 across from the ledge point, normal climbs 6 up and 1.5
        // across, on the side Max faces.
        if (state.subState == MaxStates.SubStates.JUMP_QUICK_CLIMB)
		{
			climbMoveTo = moveTo + Vector3.up * 6.5f + 2 * hangingDir * Vector3.right;
		}
		else
		{
			climbMoveTo = moveTo + Vector3.up * 6 + 1.5f * hangingDir * Vector3.right;
		}
		
		Debug.DrawLine(climbMoveTo + Vector3.down, climbMoveTo + Vector3.up);
		
		// If a line through the destination hits anything, Max stays where it is.
		if (Physics.Linecast(climbMoveTo + Vector3.down, climbMoveTo + Vector3.up, layerGrabObstacles))
		{
			climbMoveTo = transform.position;
			UnityEngine.Debug.Log("----------BREAK CLIMB----------");
		}
		
		transform.rotation = Quaternion.AngleAxis(0.0f, Vector3.forward);
		
		maxAnimator.UpdateAnimation();
		
		climbMove = true;
	}
	
	
	/// <summary>
	/// The animator is updated while stateDuration equals LAND_THRESSHOLD, then the counter
	/// restarts at 1. The body is made dynamic and woken before the position is set.
	/// </summary>
	private void MoveToHereOnNextFixedUpdate(Vector3 pos)
	{
		climbMove = false;
		
		state.state = MaxStates.States.ON_GROUND;
		state.subState = MaxStates.SubStates.ON_GROUND_STAND;
		state.stateDuration = LAND_THRESSHOLD;
		maxAnimator.UpdateAnimation();
		
		state.stateDuration = 1;
		onGround = true;
		
		rigidbody.isKinematic = false;
		climbingUp = false;
		quickClimb = false;
		
		settingOff = false;
		
		rigidbody.WakeUp();
		
		SetGroundConditions();
		HandleSensorRotation();
		
		transform.position = pos;
	}
	/// <summary>
	/// Marks the current climb target point in the editor scene view.
	/// </summary>
	public void OnDrawGizmos()
	{
		if (climbTarget != null)
		{
			Vector3 moveTo = climbTarget.TransformPoint(climbDistRelativeToTarget);
			
			Gizmos.color = Color.red;
			
			Gizmos.DrawSphere(moveTo, 0.1f);
		}
	}
	
	
	private void StartClimbingUp()
	{
		if (!isHanging) { return; }
		// The climb fails with an attempt animation if anything lies within 15 units along Max's
		// up axis. It also fails if a capsule of radius 2 at the destination overlaps geometry.
		Ray ray = new Ray(transform.position, transform.rotation * Vector3.up);
		
        Debug.DrawRay(ray.origin, ray.direction * 15f, Color.yellow);
		RaycastHit rh;
		if (Physics.Raycast(ray, out rh, 15f, layerGrabObstacles))
		{
			maxAnimator.ShowClimbAttempt();
			return;
		}
		
		Vector3 moveTo = climbTarget.TransformPoint(climbDistRelativeToTarget);
		int hangingDir = state.lastLookingDir == MaxStates.Direction.LEFT ? -1 : 1;
		climbMoveTo = moveTo + Vector3.up * 6 + 1.5f * hangingDir * Vector3.right;
		
		if (Physics.CheckCapsule(climbMoveTo + Vector3.down, climbMoveTo + Vector3.up, 2f, layerGrabObstacles))
		{
			maxAnimator.ShowClimbAttempt();
			return;
		}
		
        // lastHang is stamped before the noClimb check, so OnFreeze's cancel window opens even
        // when the target refuses the climb.
        lastHang = Time.realtimeSinceStartup;
		ObjectAttributes oa = (ObjectAttributes)climbTarget.gameObject.GetComponent(typeof(ObjectAttributes));
		if (oa != null && oa.noClimb) 
		{
			return;
		}
		
		rigidbody.freezeRotation = true;
		
		climbingUp = true;
		isHanging = false;
        GameHandler.instance.maxSounds.climb = true;
    }
	
	public void RemoveGrabbingJoint()
	{
		// gameObject.hingeJoint returns a HingeJoint on this object. With neither a grab nor a
		// hang active, any remaining joint is destroyed.
		if (!isGrabbing && !isHanging && gameObject.hingeJoint != null )
		{
			Destroy(gameObject.hingeJoint);
		}
		
		if (!isGrabbing) { return; }
		isGrabbing = false;
		
		
		if (grabJoint != null && grabJoint.connectedBody != null)
		{
			ObjectAttributes oA = (ObjectAttributes)grabJoint.connectedBody.gameObject.GetComponent(typeof(ObjectAttributes));
			
			// Gives rotation back to a body that was frozen when grabbed.
			if (oA != null && oA.lockRotOnGrab) { grabJoint.connectedBody.freezeRotation = false; }
			Destroy(grabJoint);
			grabJoint = null;
		}
		
	}
	
	public void RemoveHangingJoint()
	{
		if (hangJoint == null) { return; }
		
		rigidbody.freezeRotation = true;
		settingOff = false;
		inJump = false;
		// Feet sensors had been set to ignore the body Max hung from, so it did not count as
		// ground.
		feetSensors[0].ignoreRB = feetSensors[1].ignoreRB = null;
		isHanging = false;
		Destroy(hangJoint);
		hangJoint = null;
		
		// ignoreHanging blocks HandleHang and HandleQuickClimb for ignoreHangTime (1 s by
		// default). This keeps Max from reattaching to the ledge it just left; ResetIgnoreHang
		// clears the flag.
		ignoreHanging = true;
		
		Tools.Invoke("ResetIgnoreHang", ignoreHangTime, this.gameObject);
	}
	
	public void ResetIgnoreHang()
	{
		ignoreHanging = false;
	}
	
	
	private void OnDisable()
	{
		StopAllCoroutines();
	}
	
	private void HandleJump()
	{
		
		// A jump starts only while inJump is clear and not during the landing sub-state. Landing
		// or letting go of a hang clears inJump.
		if (jump && !inJump && state.subState != MaxStates.SubStates.ON_GROUND_LAND)
		{
			
			inJump = true;
			settingOff = true;
			GameHandler.instance.maxSounds.jump = true;
			// Unless the ground rises at 10 or more, vertical velocity is zeroed first, so fall
			// speed does not eat into the jump.
			if (groundVelocity.y < 10)
			{
				Vector3 vel = new Vector3(rigidbody.velocity.x, 0 , 0);
				rigidbody.AddForce((vel - rigidbody.velocity) / 0.01f , ForceMode.Acceleration);
			}
			lastJumpPos = transform.position;
			lastJump = Time.realtimeSinceStartup;
			// Both calls read the same rigidbody.velocity, because added forces take effect at the
			// next physics step. Together they ask for up to 2 × 80 = 160 upward.
			AddJumpingPower();
			AddJumpingPower();
			// Sets Max upright around the feet at take-off.
			RotateAroundFeet(0f);
		}
		
	}
	
	private void AddJumpingPower()
	{
		
		if (rigidbody.isKinematic) {return;}
		
		dontAllowFlyingNextFrame = false;
		
		clampVelocity = false;
		// The boost is skipped once vertical speed reaches JUMP_V times
		// MaxStates.SETTING_OFF_THRESHOLD.
		if (rigidbody.velocity.y < JUMP_V * state.SETTING_OFF_THRESHOLD)
		{
			Vector3 vel = rigidbody.velocity + Vector3.up * JUMP_V;
			rigidbody.AddForce((vel - rigidbody.velocity) / 0.01f , ForceMode.Acceleration);
		}
		
	}
	
	private void HandleHang()
	{
		int hangingDir = state.lookingDir == MaxStates.Direction.LEFT ? -1 : 1;
		
		float hangUp = 2.4f;
		float hangingOffsetX = 2.25f * hangingDir;
		float rayLength = 1.0f;
		// Hanging probes start at arm height, 2.4 above the centre, toward the looking direction.
		Vector3 armPos = new Vector3(transform.position.x, hangUp + transform.position.y);
		
		Ray ray;
		
		if (ignoreHanging) { return; }
		
		if (gameObject.hingeJoint != null)
		{
			return;
		}
		
		ray = new Ray(armPos, new Vector3(hangingDir, 0, 0));
		
		RaycastHit rh;
		
		float initialDist2 = 4.5f;
		
		Debug.DrawRay(ray.origin, ray.direction * initialDist2, Color.green);
		// Example: Max at (0,0) facing right with a wall face at x = 3 gives a hit at (3, 2.4) and
		// relHangPos 3.
		bool foundGround = Physics.Raycast(ray, out rh, initialDist2, layerGrabObstacles);
		
		float relHangPos = Vector3.Distance(armPos, rh.point);
		
		if  (foundGround)
		{
			climbToPos = Vector3.zero;
			
			// One unit higher, a ray of relHangPos + 1.5 must miss. A hit there means a continuing
			// wall rather than a ledge top.
			ray = new Ray(armPos+Vector3.up, new Vector3(hangingDir, 0, 0));
			
			float ltOver = 1.5f;
			
			Debug.DrawRay(ray.origin, ray.direction * (relHangPos + ltOver), Color.yellow);
			if (Physics.Raycast(ray, relHangPos + ltOver, layerGrabObstacles))
			{
				return;
			}
			
			
			
			for (int i = 0; i < 10; i ++)
			{
				ray = new Ray(armPos + Vector3.up * (i / 10f) * rayLength, new Vector3(hangingDir, 0, 0)); 
				Debug.DrawRay(ray.origin, ray.direction * (relHangPos + ltOver), Color.red);
				if (!Physics.Raycast(ray, out rh, relHangPos + ltOver, layerGrabObstacles))
				{
					break;
				}
				else
				{
					climbToPos = rh.point;
					break;
				}
			}
			
			// No ledge point was found, so there is nothing to hang on.
			if (climbToPos == Vector3.zero)
			{
				return;
			}
			
			// A ray from 10 units above Max, pointing down Max's axis for 20 units, must be clear
			// of geometry.
			ray = new Ray(transform.position + Vector3.up * 10, transform.rotation * Vector3.down);
			Debug.DrawRay(ray.origin, ray.direction * 20f, Color.white);
			if (Physics.Raycast(ray, 20f, layerGrabObstacles))
			{
				return;
			}
			
			Collider col = rh.collider;
			
			Rigidbody rb = col.attachedRigidbody;
			ObjectAttributes oA = (ObjectAttributes)col.gameObject.GetComponent(typeof(ObjectAttributes));
			
			// noHang may sit on the hit collider or on its parent.
			if (oA == null && col.transform.parent != null)
			{
				oA = (ObjectAttributes)col.transform.parent.gameObject.GetComponent(typeof(ObjectAttributes));
			}
			
			if (oA != null && oA.noHang) 
			{
				
				return;
			}
			
			// Probes 22 units down from 10 above a point 2.25 back from the ledge. Any hit refuses
			// the hang.
			ray = new Ray(climbToPos + new Vector3(0, 10, 0) - new Vector3(hangingOffsetX, 0), Vector3.down);
			
			Debug.DrawRay(ray.origin, ray.direction * 22f, Color.magenta);
			
			if (Physics.Raycast(ray, 22f, layerGrabObstacles))
			{
				return;
			}
			
			isHanging = true;
			
			
			// Puts the arm on the ledge. With the example above, Max moves to (3 - 2.25, 2.4 -
			// 2.4) = (0.75, 0).
			transform.position = climbToPos - new Vector3(hangingOffsetX, 0) - new Vector3(0, hangUp);
			
			if (col.attachedRigidbody != null)
			{
				Ray fgRay = new Ray(col.transform.position - 10 * hangingDir * Vector3.right, hangingDir * Vector3.right);
				RaycastHit fgRH = new RaycastHit();
				
				if (Physics.Raycast(fgRay, out fgRH, 10f, layerGrabObstacles))
				{
					float hangInKinRot = 180 / Mathf.PI *
							Mathf.Atan2(fgRH.normal.y, fgRH.normal.x);
				}
			}
			
			// A hinge about Z anchored at the hang arm. Without a body the joint is pinned to the
			// world. Above breakForce 10000, the joint breaks and OnJointBreak runs.
			hangJoint = gameObject.AddComponent<HingeJoint>();
			
			if (rb == null)
			{
				hangInKinematic = true;
			}
			else
			{
				hangInKinematic = false;
				// Feet sensors ignore the hung body so it is not taken as ground.
				feetSensors[0].ignoreRB = feetSensors[1].ignoreRB = rb;
				hangJoint.connectedBody = rb;
			}
			
			
			hangJoint.anchor = hangArm.transform.localPosition;
			hangJoint.axis = Vector3.forward; 
			hangJoint.breakForce = 10000f;
			
			climbTarget = col.transform;
			climbDistRelativeToTarget = climbToPos - climbTarget.position;
			
			// The Vector3 is converted to a Vector4 with w = 0, so only the target's rotation and
			// scale apply to the already-relative offset. TransformPoint in ClimbDone and
			// StartClimbingUp undoes these together with the position.
			climbDistRelativeToTarget = climbTarget.worldToLocalMatrix * climbDistRelativeToTarget;
			
			GameHandler.instance.maxSounds.grab = true;
			
			
		}
	}
	
	private void HandleQuickClimb()
	{
		if (ignoreHanging) {return;}
		int hangingDir = state.lookingDir == MaxStates.Direction.LEFT ? -1 : 1;
		
		
		Ray ray = new Ray(new Vector3(transform.position.x, armSensors.transform.position.y), new Vector3(hangingDir, 0, 0));
		
		RaycastHit rh;
		float initDist = 4.5f;
		
		bool hitSomething = Physics.Raycast(ray, out rh, initDist, layerGrabObstacles);
		
		Debug.DrawRay(ray.origin, ray.direction * initDist, Color.blue);
		
		// A quick climb needs an arm-height hit, a triggered arm sensor and jump held.
		if (hitSomething && armSensors.isTriggered && (jump))
		{
			float rHDist = Vector3.Distance(ray.origin, rh.point);
			float aSDist = Vector3.Distance(ray.origin, armSensors.transform.position); 
			
			if (armSensors.targetRigidBody != null)
			{
				climbTarget = armSensors.targetRigidBody.transform;
			}
			else
			{
				climbTarget = armSensors.collidingWith.transform;
			}
			
			ObjectAttributes oa = (ObjectAttributes)climbTarget.gameObject.GetComponent(typeof(ObjectAttributes));
			if (oa != null)
			{
				if (oa.noHang || oa.noClimb) 
				{
					return;
				}
			}
			
			// The space 1.5 above the arm sensor must be clear for 6 units. A vertical ray from
			// just past the ledge must also find 6 units of headroom.
			ray = new Ray(
				new Vector3(transform.position.x ,armSensors.transform.position.y + 1.5f), 
				new Vector3(hangingDir, 0, 0));
			
			initDist = 6f;
			
			Debug.DrawRay(ray.origin, ray.direction * initDist, Color.magenta);
			
			hitSomething = Physics.Raycast(ray, out rh, initDist, layerGrabObstacles);
			
			if (hitSomething)
			{
				return;
			}
			
			ray = new Ray(
				new Vector3(transform.position.x + (armSensors.distance + 1) * hangingDir,
					armSensors.transform.position.y + 1),
				new Vector3(0, 1, 0));
			
			Debug.DrawRay(ray.origin, ray.direction * initDist, Color.white);
			hitSomething = Physics.Raycast(ray, out rh, initDist, layerGrabObstacles);
			
			if (hitSomething)
			{
				return;
			}
			
			
			// Shifts Max toward the ledge by the gap between the hit and the arm sensor along the
			// ray. A hit at 2.0 with the sensor at 0.9 moves Max 1.1 units.
			transform.position += new Vector3(1 * hangingDir * (rHDist - aSDist), 0, 0);
			
			settingOff = false;
			Rigidbody rb = climbTarget.rigidbody;
			
			hangJoint = gameObject.AddComponent<HingeJoint>();
			
			if (rb != null) { hangJoint.connectedBody = rb; }
			
			hangJoint.anchor = hangArm.transform.localPosition;
			hangJoint.axis = Vector3.forward; 
			hangJoint.breakForce = 10000f;
			
			// Velocities are zeroed so the joint starts at rest.
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			
			// The ledge point comes from the arm sensor hit and is stored in the target's local
			// space, as in HandleHang.
			climbDistRelativeToTarget = armSensors.rh.point;
			
			climbDistRelativeToTarget = climbDistRelativeToTarget - climbTarget.position;
			
			climbDistRelativeToTarget = climbTarget.worldToLocalMatrix * climbDistRelativeToTarget;
			
			climbDistRelativeToMax = transform.position - (armSensors.transform.position + new Vector3(hangingDir * armSensors.distance , 0 , 0));
			
			climbingUp = true;
			quickClimb = true;
			isHanging = false;
            GameHandler.instance.maxSounds.quickClimb = true;
        }
	}
	
	/// <summary>
	/// Unity sends this when a joint on this object exceeds its breakForce, and removes the broken
	/// joint itself. Hanging or quick climbing then ends.
	/// </summary>
	private void OnJointBreak()
	{
		UnityEngine.Debug.Log("OnJointBreak");
		if (isHanging)
		{
			isHanging = false;
			climbingUp = false;
		}
		
		if (quickClimb)
		{
			quickClimb = false;
			climbingUp = false;
		}
	}
	
	
	private void HandleGrab()
	{
		// Only one hinge at a time; an existing hang or grab joint blocks a new grab.
		if (gameObject.hingeJoint != null) {return;}
		
		if (action && !isGrabbing && armSensors.rh.rigidbody != null)
		{
			ObjectAttributes oA = (ObjectAttributes)armSensors.rh.rigidbody.gameObject.GetComponent(typeof(ObjectAttributes));
			if (oA != null && oA.noGrab) 
			{
				return;
			}
			isGrabbing = true;
			
			actionDir = (int)state.lookingDir;
			
			// Moves Max so the arm sensor sits on the hit point, then 2 units back against the
			// looking direction.
			transform.position += armSensors.rh.point - armSensors.transform.position + new Vector3(-(int)state.lookingDir * 2, 0f, 0f);
			
			grabJoint = gameObject.AddComponent<HingeJoint>();
			
			grabJoint.connectedBody = armSensors.rh.rigidbody;
			
			grabJoint.axis = Vector3.forward; 
			
			// The hinge may swing from 0 to 90 degrees.
			grabJoint.useLimits = true;
			JointLimits jl = new JointLimits();
			jl.min = 0;
			jl.max = 90;
			
			grabJoint.limits = jl;
			
			// A body marked lockRotOnGrab stops rotating while held; otherwise the anchor sits 3.5
			// units toward the looking direction.
			if (oA != null && oA.lockRotOnGrab)
			{
				grabJoint.connectedBody.freezeRotation = true;
			}
			else
			{
				grabJoint.anchor = new Vector3(3.5f * (int)state.lookingDir, 0, 0);
			}
		}
	}
	
	private void ShowGrabHint()
	{
		if (!isGrabbing && armSensors.rh.rigidbody != null)
		{
			ObjectAttributes oA = (ObjectAttributes)armSensors.rh.rigidbody.gameObject.GetComponent(typeof(ObjectAttributes));
			if (oA != null && oA.noGrab) 
			{
				return;
			}
		}
	}
	
	private void ShowHintHint()
	{
		// First looks for a hint carrier on the Triggers layer, from 5 units left along Max's
		// right axis for 15 units. Failing that, it searches grab obstacles from 5 units right
		// looking left.
		Ray ray = new Ray(transform.position - 5 * Vector3.right, transform.rotation * Vector3.right);
		RaycastHit rh;
		
		Rigidbody rb = null;
		
		if (Physics.Raycast(ray, out rh, 15f, layerTriggers))
		{
			rb = rh.rigidbody;
		}
		
		ray = new Ray(transform.position + 5 * Vector3.right, transform.rotation * Vector3.left);
		if (rb == null && Physics.Raycast(ray, out rh, 15f, layerGrabObstacles))
		{
			rb = rh.rigidbody;
		}
		
		if (rb == null) { return; }
		ObjectAttributes oa = (ObjectAttributes)rb.gameObject.GetComponent(typeof(ObjectAttributes));
		if (oa != null && oa.carriesHint) 
		{
			Friend friend = (Friend)oa.gameObject.GetComponentInChildren(typeof(Friend));
			
			// The hint flag is raised only while the friend's hint is hidden, and holding action
			// shows it.
			if (!friend.hintShowing)
			{
				Hints.instance.showHintHint = true;
				if (action)
				{
					friend.ShowHint();
				}
			}
		}
	}
	
	private void ShowClimbHint()
	{
		if (hangJoint == null) { return; }
		
		Ray ray = new Ray(transform.position, transform.rotation * Vector3.up);
		Debug.DrawRay(ray.origin, ray.direction * 15f, Color.yellow);
		RaycastHit rh;
		if (Physics.Raycast(ray, out rh, 15f, layerGrabObstacles))
		{
			return;
		}
		
		ObjectAttributes oa = (ObjectAttributes)climbTarget.gameObject.GetComponent(typeof(ObjectAttributes));
		if (oa != null && oa.noClimb) 
		{
			return;
		}
	}
	
	private void HandleGroundMovement()
	{
		// Idle or standing Max matches the ground's horizontal velocity.
		if (state.subState == MaxStates.SubStates.ON_GROUND_IDLE
		    || state.subState == MaxStates.SubStates.ON_GROUND_STAND)
		{
			curTargetSpeed = 0;
			targetVelocity = new Vector3(groundVelocity.x, 0);
		}
		else 
		{
			if (horizontal == 0 && (state.subState == MaxStates.SubStates.ON_GROUND_PULL || state.subState == MaxStates.SubStates.ON_GROUND_PUSH))
			{
				curTargetSpeed = 0;
            targetVelocity = new Vector3((int)state.lookingDir * curTargetSpeed * Mathf.Cos(groundAngle * Mathf.Deg2Rad) , 0);
				// Ground spinning faster than 1 rad/s turns clamping off, so SetVelocity leaves
				// the velocity alone.
				if (Mathf.Abs(groundAngVelocity.z) > 1f)
				{
					clampVelocity = false;
				}
				return;
			}
			else
			{
				if (state.subState == MaxStates.SubStates.ON_GROUND_PULL || state.subState == MaxStates.SubStates.ON_GROUND_PUSH)
				{
					
					if (grabJoint == null || grabJoint.connectedBody == null) { return; }
					
					ObjectAttributes oA = (ObjectAttributes)grabJoint.connectedBody.gameObject.GetComponent(typeof(ObjectAttributes));
					
					
					// Max cannot push or pull the body it stands on.
					if (feetSensors[0].rh.collider != null && grabJoint.connectedBody == feetSensors[0].rh.collider.attachedRigidbody) { return;	}
					if (feetSensors[1].rh.collider != null && grabJoint.connectedBody == feetSensors[1].rh.collider.attachedRigidbody) { return;	}
					
					
					
					if (oA != null && oA.maxCantMoveMe) { return; }
					
                    float angle = transform.rotation.z * Mathf.Deg2Rad;
					Vector3 rotation = new Vector3(Mathf.Cos(angle) , Mathf.Sin(angle), 0);
					
					// Drag speed ramps by DRAG_ACC per call, up to DRAG_V.
					curTargetSpeed += DRAG_ACC;
					if (curTargetSpeed > DRAG_V)
					{
						curTargetSpeed = DRAG_V;
					}
					
					targetVelocity = new Vector3((int)state.lookingDir * curTargetSpeed * Mathf.Cos(groundAngle * Mathf.Deg2Rad), 0);
					
				}
				else
				{
					// Run and walk apply when nothing is in front, when the obstacle is farther
					// than 3.25, or when the body ahead weighs less than half of Max.
					if (!armSensors.isTriggered 
					    || (armSensors.isTriggered && armSensors.distance > 3.25f)
					    || (armSensors.isTriggered 
					    	&& armSensors.targetRigidBody != null 
					    	&& rigidbody.mass > armSensors.targetRigidBody.mass * 2))
					{
						GameHandler.instance.maxSounds.run = true;
						
						if (state.subState == MaxStates.SubStates.ON_GROUND_RUN)
						{
							
							curTargetSpeed += RUN_ACC;
							if (curTargetSpeed > RUN_V)
							{
								curTargetSpeed = RUN_V;
							}
							
							// Example: groundAngle 30 and speed 30 give (25.98, 15). SetVelocity
							// later replaces the y part with the current vertical speed minus 1.
							targetVelocity = new Vector3((int)state.lookingDir * curTargetSpeed * Mathf.Cos(groundAngle * Mathf.Deg2Rad) 
										, (int)state.lookingDir * curTargetSpeed * Mathf.Sin(groundAngle * Mathf.Deg2Rad) );
							if (groundVelocity.y < 1)
							{
								dontAllowFlyingNextFrame = true;
							}
						}
						else if (state.subState == MaxStates.SubStates.ON_GROUND_WALK)
						{
							curTargetSpeed += WALK_ACC;
							if (curTargetSpeed > WALK_V)
							{
								curTargetSpeed = WALK_V;
							}
							targetVelocity = new Vector3((int)state.lookingDir * curTargetSpeed * Mathf.Cos(groundAngle * Mathf.Deg2Rad) 
										,(int)state.lookingDir * curTargetSpeed * Mathf.Sin(groundAngle * Mathf.Deg2Rad) );
							
							if (groundVelocity.y < 1)
							{
								dontAllowFlyingNextFrame = true;
							}
						}
						
						Debug.DrawLine(transform.position, transform.position + targetVelocity);
					}
					else if (armSensors.targetRigidBody != null)
					{
						// Blocked by a body, Max takes the ground's horizontal velocity directly,
						// or 0 on a near-still Drawing.
						rigidbody.velocity = new Vector3(ignoreGroundMovement ? 0 : groundVelocity.x, 0, 0);
						targetVelocity = new Vector3(ignoreGroundMovement ? 0 : groundVelocity.x, 0, 0);
					}
				}
			}
		}
	}
	
	private void HandleAirMovement()
	{
		if (rigidbody.isKinematic || inCannon) {return;}
		
		int hangingDir = direction < 0 ? -1 : 1;
		Ray ray = new Ray();
		
		RaycastHit rh;
		Debug.DrawLine(transform.position + 6 * Vector3.up + hangingDir *  2.6f * Vector3.right,
			transform.position - 6 * Vector3.up + hangingDir *  2.6f * Vector3.right, Color.blue);
		
		if (Physics.Linecast(transform.position + 6 * Vector3.up + hangingDir *  2.6f * Vector3.right,
			transform.position - 6 * Vector3.up + hangingDir *  2.6f * Vector3.right, layerGrabObstacles))
		{
			Vector3 velocity = rigidbody.velocity - new Vector3(rigidbody.velocity.x, 0.0f, 0.0f) - rigidbody.velocity;
			rigidbody.AddForce(velocity / 0.01f, ForceMode.Acceleration);
		}
		else
		{
			
			// Subtracting a down vector puts this origin 6.5 units above the centre. The next ray
			// starts 6 below; each probes 3 units ahead.
			ray = new Ray(transform.position - 6.5f * Vector3.down, Vector3.right * hangingDir);
			
			if (Physics.Raycast(ray, out rh, 3f, layerGrabObstacles))
			{
				Vector3 velocity = 
					rigidbody.velocity - new Vector3(rigidbody.velocity.x, 0.0f, 0.0f) - rigidbody.velocity;
				rigidbody.AddForce(velocity / 0.01f, ForceMode.Acceleration);
			}
			else
			{
				
				ray = new Ray(transform.position + 6 * Vector3.down,  Vector3.right * hangingDir);
				
				if (Physics.Raycast(ray, out rh, 3f, layerGrabObstacles))
				{
					Vector3 velocity = 
						rigidbody.velocity 
						- new Vector3(rigidbody.velocity.x, 0.0f, 0.0f) 
						- rigidbody.velocity;
					rigidbody.AddForce(velocity / 0.01f, ForceMode.Acceleration);
				}
				else 
				{
					
					if (direction != 0)
					{
						
						// Input adds JUMP_ACC while speed is under JUMP_H_V, or when input opposes
						// the motion. Direction 1 at vx 20 targets 22.5; direction -1 at vx 70
						// targets 67.5.
						if ((Mathf.Abs(rigidbody.velocity.x) < JUMP_H_V && direction != 0) || horizontal * rigidbody.velocity.x <= 0)
						{
							Vector3 vel = rigidbody.velocity + new Vector3(direction * JUMP_ACC, 0.0f, 0.0f);
							rigidbody.AddForce((vel - rigidbody.velocity) / 0.01f , ForceMode.Acceleration);
						}
					}
					
					// Without input, or when speed lies between JUMP_H_V × |direction| and
					// JUMP_H_V, 1% of vx is removed per call. Direction 0.5 at vx 40 gives 39.6.
					// Nothing is removed when total speed exceeds 60.
					if (direction == 0 || (Mathf.Abs(rigidbody.velocity.x) > JUMP_H_V * Mathf.Abs(direction) && Mathf.Abs(rigidbody.velocity.x) < JUMP_H_V))
					{
						if (rigidbody.velocity.magnitude > JUMP_H_V)
						{
							return;	
						}
						Vector3 vel = rigidbody.velocity - new Vector3(rigidbody.velocity.x * 0.01f, 0.0f, 0.0f);
						rigidbody.AddForce((vel - rigidbody.velocity) / 0.01f , ForceMode.Acceleration);
					}
				}
			}
		}
	}
	
	private void resetRotation()
	{
		// With rotation frozen and Max tilted between 90° and 270°, Max turns 5° per call,
		// opposite the facing sign. Other frozen tilts snap upright around the feet. An unfrozen
		// body is frozen again once within 20° of upright.
		if (rigidbody.freezeRotation
		    && transform.rotation.eulerAngles.z < 270
		    && transform.rotation.eulerAngles.z > 90)
		{
			int hangingDir = state.lookingDir == MaxStates.Direction.LEFT ? -1 : 1;
			transform.Rotate(Vector3.forward, resetRotationModer * -1 * hangingDir);
		}
		else if (rigidbody.freezeRotation )
		{
			RotateAroundFeet(0);
		}
		else if(transform.rotation.eulerAngles.z > 340 || transform.rotation.eulerAngles.z < 20)
		{
			
			rigidbody.freezeRotation = true;
		}
	}
	
	
	private void HandleSensorRotation()
	{
		float angZ = transform.rotation.eulerAngles.z;
		
		
		
		// Signed tilt, stepped 3° toward groundAngle. It is applied only within ±40° and when more
		// than 2° from the ground. Tilt 10 on flat ground gives 7; tilt 5 gives 2, which is not
		// applied, so Max settles up to 5° off.
		if (angZ > 180) { angZ -= 360; }
		
		if (angZ < groundAngle)
		{
			angZ += 3;
		}
		else if ( angZ > groundAngle)
		{
			angZ -= 3;
		}
		
		float angApart = 40f;
		
		if (Mathf.Abs(angZ ) < angApart 
		    && Mathf.Abs((angZ) - groundAngle) > 2 
		    )
		{
			RotateAroundFeet(angZ);
		}
	}
	
	
	public void SuspendRotateToGroundOneFrame()
	{
		suspendRotateToGroundOneFrame = true;
	}
	
	/// <summary>
	/// Rotates to the given angle at once, then makes the next RotateAroundFeet call skip its
	/// rotation.
	/// </summary>
	public void SuspendRotateToGroundOneFrame(float overrideAngle)
	{
		float curAngle = transform.rotation.eulerAngles.z;
		float angleDiff = overrideAngle - curAngle;
		
		if (angleDiff != float.NaN
		    && angleDiff != float.PositiveInfinity
		    && angleDiff != float.NegativeInfinity)
		{
			transform.RotateAround(transform.localPosition + transform.localRotation * new Vector3(0.0f,-5.0f,0.0f), new Vector3(0f,0f,1f), angleDiff);
		}
		
		SuspendRotateToGroundOneFrame();
	}
	
	private void RotateAroundFeet(float _newAngle)
	{
		if (suspendRotateToGroundOneFrame)
		{
			suspendRotateToGroundOneFrame = false;
			return;
		}
		
		float curAngle = transform.rotation.eulerAngles.z;
		float angleDiff = _newAngle - curAngle;
		
		if (angleDiff != float.NaN
		    && angleDiff != float.PositiveInfinity
		    && angleDiff != float.NegativeInfinity)
		{
			// Rotates about Z around a point 5 units down Max's own axis from its local position,
			// so the feet stay put while the body tilts.
			transform.RotateAround(transform.localPosition + transform.localRotation * new Vector3(0.0f,-5.0f,0.0f), new Vector3(0f,0f,1f), angleDiff);
		}
	}
	
	private void SetGroundConditions()
	{
		rigidbody.freezeRotation = true;
		
		collider.material = onGroundMaterial;
		clampVelocity = true;
	}
	
	private void SetAirConditions()
	{
		collider.material = inAirMaterial;
        clampVelocity = true;

        targetVelocity = Vector3.zero;
        
		// Air conditions: in-air material, clamping on, zero target velocity and drag 1.
		rigidbody.drag = 1f;
	}
	
	private void SetSensorDirection()
	{
		// Cleared so a hit found on the old side is not used after turning.
		armSensors.isTriggered = false;
		if (state.lookingDir == MaxStates.Direction.LEFT)
		{
			armSensors.direction = Vector3.left;
			armSensors.transform.localPosition = new Vector3(-0.5f * scale, armSensors.transform.localPosition.y ,0);
			
			
			hangArm.transform.localPosition = new Vector3(-2.5f, hangArm.transform.localPosition.y,0);
		}
		else
		{
			armSensors.direction = Vector3.right;
			armSensors.transform.localPosition = new Vector3(0.5f * scale, armSensors.transform.localPosition.y ,0);
			
			
			hangArm.transform.localPosition = new Vector3(2.5f, hangArm.transform.localPosition.y,0);
		}
	}
	
	void OnGUI()
	{
		
	}
	
	public void OnDeath()
	{
		// Immortal Max ignores deaths, and a death during respawn is ignored too.
		if (immortal) { return; }
		UnityEngine.Debug.Log("OnDeath");
		
		if (isReSpawning) { return; }
		UnityEngine.Debug.Log("post OnDeath");
		
		GameHandler.instance.lockControls = true;
		Tools.DeActivateRendererInChildren(max3dAnimation);
		maxDieAnimation.Play();
		
		
		
		clampVelocity = false;
		// Clears the drawings and freezes Max in place, with joints gone and state DEAD, until
		// Spawn runs.
		Drawing.Clean(true);
		
		isReSpawning = true;
		// Collisions and gravity stay off until Spawn restores them.
		rigidbody.detectCollisions = false;
		rigidbody.useGravity = false;
		
		if (grabJoint != null) { Destroy(grabJoint); }
		if (hangJoint != null) { Destroy(hangJoint); }
		
		isHanging = false;
		climbingUp = false;
		quickClimb = false;
		
		if (!rigidbody.isKinematic)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		transform.localRotation = Quaternion.AngleAxis(0.0f, Vector3.forward);
		
		state.state = MaxStates.States.DEAD;	
		// Notifies listeners of the maxDeath message.
		Message.Instance.Send("maxDeath", "HandleMaxDeath", null);
	}
	
	public void Spawn()
	{
		Debug.Break();
		UnityEngine.Debug.Log("Spawn");
		allowCrazyPhysics = true;
		frozenMax.renderer.enabled = false;
		
		maxSpawnAnimation.gameObject.renderer.material.color = new Color(1f, 1f, 1f);
		maxSpawnAnimation.Play();
		
		Message.Instance.Send("maxDeath", "HandleMaxSpawn", null);
		
		// OnSpawn reaches every component on this object. Collisions and gravity come back only
		// after the state is idle.
		base.gameObject.SendMessage("OnSpawn");
		
		onGround = true;
		inJump = false;
		
		state.SetStateIdle();
		maxAnimator.LookAtCamera();
		maxAnimator.UpdateAnimation();
		
		isReSpawning = false;
		rigidbody.detectCollisions = true;
		rigidbody.useGravity = true;
	}
	
	public void SpawnAnimationDone()
	{
		// Shows the frozen sprite once the spawn animation ends.
		frozenMax.renderer.enabled = true;
	}
	
	private Vector3 FindFeetOnGroundPosition(Vector3 pos)
	{
		RaycastHit rh = new RaycastHit();
		// Casts up to 100 units down. The result puts the centre 0.45 × capsule height above the
		// hit, or keeps the position when nothing is hit.
		if (Physics.Raycast(pos, Vector3.down, out rh, 100f, layerObstacles))
		{
			return rh.point + Vector3.up * ((CapsuleCollider)collider).height * 0.45f;
		}
		
		return pos;
	}
	public void OnFinishLine() 
	{
	}

	public void DeathAnimationComplete()
	{
		UnityEngine.Debug.Log("DeathAnimationComplete");
		// Fades to black from alpha 0 to 1 over 1 s, then sends DeathAnimationComplete to the
		// startFade object. The camera is unparented from Max.
		GameHandler.instance.fadeToBlack.sendMessageOnComplete = true;
		GameHandler.instance.fadeToBlack.messageTarget = GameHandler.instance.startFade.gameObject;
		GameHandler.instance.fadeToBlack.message = "DeathAnimationComplete";
		GameHandler.instance.fadeToBlack.duration = 1;
		GameHandler.instance.fadeToBlack.startAlpha = 0;
		GameHandler.instance.fadeToBlack.targetAlpha = 1f;
		GameHandler.instance.fadeToBlack.StartTween();
		
		GameHandler.instance.maxCamera.transform.parent = null;
	}
	
	public void LevelComplete()
	{
		state.state = MaxStates.States.LEVEL_COMPLETE;
	}
	
	public void SetVelocity()
	{
		// Only horizontal velocity is enforced. The y target is the current vertical speed minus
		// 1, a constant downward nudge per step. Nothing happens without clamping or in a cannon.
		if (!clampVelocity || inCannon) { return; }
		
		targetVelocity.y = rigidbody.velocity.y - 1f;
		rigidbody.AddForce((targetVelocity - rigidbody.velocity) / 0.01f , ForceMode.Acceleration);
	}
	
	public void TakeOverFlying()
	{
		// For 0.3 s, SetVelocity, air movement and the airborne speed cuts leave Max's velocity
		// alone.
		inCannon = true;
		Tools.Invoke("ResetTakeOver", 0.3f, this.gameObject);
	}
	
	public void ResetTakeOver()
	{
		inCannon = false;
	}
	
	public void ResetToLastPos()
	{
		UnityEngine.Debug.Log("ResetToLastPos");
		// Sets the transform and, for a dynamic body, zeroes motion and moves the rigidbody there
		// too. The camera is then snapped.
		transform.position = lastPos;
		
		if (!rigidbody.isKinematic)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.MovePosition(lastPos);
		}
		if (GameHandler.instance != null && GameHandler.instance.camScroller != null)
		{
			GameHandler.instance.camScroller.SnapCamera();
		}
	}
	
	public void MakeMortal()
	{
		immortal = false;
	}
	
}
