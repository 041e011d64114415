using UnityEngine;
using System;

/// <summary>
/// Monster dummy driven by a state machine: waits for the trigger, idles and laughs, performs its
/// action state, then flees and destroys itself after a timed delay.
/// </summary>
public class MonsterDummyScript : MonoBehaviour
{
	/// <summary>
	/// Values are explicit; a serialized field stores the number, so renumbering changes existing
	/// scene setups.
	/// </summary>
	public enum States
	{
		READY_FOR_TRIGGER	= 0, 
		IDLE 				= 1, 
		KICK 				= 2, 
		RUN_LEFT 			= 3, 
		RUN_RIGHT 			= 4, 
		LOAD_CANNON 		= 5, 
		DEAD 				= 6, 
		TURNING 			= 7,
	}

	public float animationTime = 2;			// In seconds
	public float beforeActionIdleTime = 2;	// In seconds
	public float afterActionIdleTime = 2;	// In seconds
	public float fleeTime = 3;				// In seconds

	public Transform meshAnimHolder;
	public Animation meshAnim;
	
	// Puff when appearing
	public GameObject puffParticlesPrefab;
	public bool puffIn;

	// Footballer stuff
	public GameObject football;

	public int dir = -1;
	public int kickBallFrame = 125;
	public int actionDir; // The direction to look at when "kicking"
	public int idleDir; // The direction that we should face when idling
	public int runDir; // The direction to run towards

	public MonsterDummyScript.States state;
	private MonsterDummyScript.States prevState;
	public MonsterDummyScript.States actionState;

	private float startTime;
	
	// The monster's speed
	public float moveSpeed; 
	
	// The joint component of the monster we move
	private ConfigurableJoint moveJoint;
	private JointDrive jointDrive;

	// Detects if Max has entered contact with the trigger
	private MonsterTrigger monsterTrigger;

	// Thing to kick along with the monster
	public GameObject thingToKick;
	public Vector3 kickVelocity;

	private Component[] renderers;
	
	/// <summary>
	/// Parking spot far off screen that keeps a puff-in monster out of view until BeginSequence
	/// moves it back.
	/// </summary>
	private Vector3 funnyPlace = new Vector3(-10000, -10000, 0);
	private Vector3 originalPosition;
	
	// Audio
	public AudioClip[] monsterLaughSounds = new AudioClip[4];
	public AudioClip monsterRunSound;
	public AudioClip monsterPuffSound;
	private Audio audioScript;
	
	private bool actionStarted;
	private bool thingKicked;
	
	//-----------------
	
	void Awake ()
	{
		audioScript = (Audio)gameObject.GetComponentInChildren(typeof(Audio));
		
		moveJoint = (ConfigurableJoint)GetComponent(typeof(ConfigurableJoint));
	   	// JointDrive is a struct, so jointDrive holds a copy; the mode changes made on it later do
	   	// not reach moveJoint unless it is assigned back.
	   	jointDrive = moveJoint.xDrive;
		jointDrive.mode = JointDriveMode.Velocity;
		
		renderers = GetComponentsInChildren(typeof(MeshRenderer));

		// The position must be saved before the monster is moved away, because BeginSequence
		// restores it from originalPosition.
		if (puffIn)
		{
			originalPosition = transform.position;
			transform.position = funnyPlace;
		}
	}

	void Start ()
	{
		monsterTrigger = (MonsterTrigger)GetComponentInChildren(typeof(MonsterTrigger));

		if (state == MonsterDummyScript.States.IDLE)
		{
			meshAnim.Play("Laugh");
		}
		
		// Start running directly
		if (state == MonsterDummyScript.States.RUN_RIGHT)
		{
			runDir = 1;
			BeginSequence();
			Flee();
		}
		if (state == MonsterDummyScript.States.RUN_LEFT)
		{
			runDir = -1;
			BeginSequence();
			Flee();
		}
	}
	
	void SetRenderEnabled (bool _enabled)
	{
	}
	
	// Actually start the sequence
	public void BeginSequence ()
	{
		if (puffIn)
		{
			transform.position = originalPosition;
			Puff();
		}
		
		collider.active = true;
		StartIdleLaughing();
		
		startTime = Time.time;
	}
	
	void Update ()
	{
		// Game is paused, do nothing
		if (Time.timeScale == 0)
			return;

		switch (state)
		{
			// Flee runs every frame while turning; it keeps turning until dir equals runDir and
			// then starts the run.
			case States.TURNING:
				Flee();
				break;
			case States.READY_FOR_TRIGGER:
				if (monsterTrigger.isTriggered)
				{
					BeginSequence();
				}
				break;
			case States.IDLE:
				if (idleDir != 0)
					dir = idleDir;
			
				// All phases are measured from startTime. With every setting left at 2 the action
				// starts after 2 s, laughing resumes at 4 s, the flee starts at 6 s, and with
				// fleeTime 3 the puff-out happens at 9 s.
				if (startTime+beforeActionIdleTime < Time.time && !actionStarted)
				{
					if (actionDir != 0)
						dir = actionDir;
					else
						dir = 1;

					StartAction();
				}
				// This runs on every idle frame after the deadline, but Flee changes the state, so
				// it normally fires once.
				if (startTime+beforeActionIdleTime+animationTime+afterActionIdleTime < Time.time)
				{
					Flee();
				}
				break;
			case States.KICK:
				OnKick();
				break;
			case States.LOAD_CANNON:
				OnLoadCannon();
				break;
			case States.RUN_LEFT:
				OnFleeState();
				break;
			case States.RUN_RIGHT:
				OnFleeState();
				break;
		}
		
		// Runs in addition to the KICK or LOAD_CANNON handler; once the action's animation time is
		// over it switches back to idle laughing.
		if (state == actionState)
			OnActionState();

		prevState = state;

		// Every non-1 value, including 0, turns the mesh to face 180 degrees. The lerp factor of
		// 10*deltaTime gives a smooth turn that does not depend on frame rate.
		if (dir == 1)
		{
			meshAnimHolder.rotation = Quaternion.Lerp(meshAnimHolder.rotation, Quaternion.identity, 10*Time.deltaTime);
		}
		else
		{
			meshAnimHolder.rotation = Quaternion.Lerp(meshAnimHolder.rotation, Quaternion.Euler(0, 180, 0), 10*Time.deltaTime);
		}
	}
	
	// Standing and laughing
	private void StandAndLaugh ()
	{
		PlayAnim("Laugh");
		
		// The clip is set on this object's own AudioSource while playback goes through
		// audioScript, so both must refer to the same source for the laugh to be heard.
		if (audioScript.audioSource != null)
		{
			audioScript.StopSound();
			audioScript.looping = false;
			
			// The int overload of Random.Range excludes the maximum, so any index in the array can
			// be chosen. An empty array gives index 0 and throws.
			audio.clip = monsterLaughSounds[UnityEngine.Random.Range(0, monsterLaughSounds.Length)];
			audioScript.PlaySound();
		}
	}

	// Start idling and laugh from time to time
	private void StartIdleLaughing ()
	{
		PlayAnim("Laugh");
		
		// The guard stops the laugh sound from restarting on every frame when the state is already
		// IDLE.
		if (state != MonsterDummyScript.States.IDLE)
		{
			// And laugh.
			
			StandAndLaugh();
			state = MonsterDummyScript.States.IDLE;
			
			if (idleDir != 0)
				dir = idleDir;
		}
	}

	// Start the action (kick the football or load the cannon)
	private void StartAction ()
	{
		actionStarted = true;
		state = actionState;
	}

	// Start turning around
	private void StartTurn (int _dir)
	{
		state = States.TURNING;
		dir = _dir;
	}

	// Flee from scene
	public void Flee ()
	{
		// The kick pose faces the other way, so while kicking the turn rule is inverted: a turn is
		// started when dir already equals runDir.
		if (dir != runDir && state != MonsterDummyScript.States.KICK)
		{
			StartTurn(runDir);
		}
		else if (dir == runDir && state == MonsterDummyScript.States.KICK)
		{
			StartTurn(runDir);
		}
		else
		{
			audio.clip = monsterRunSound;			
			audioScript.looping = true;
			audioScript.PlaySound();
			
			if (runDir == 1)
				RunRight();
			else if (runDir == -1)
				RunLeft();
		}
	}
	
	private void OnFleeState ()
	{
		if (startTime+beforeActionIdleTime+animationTime+fleeTime+afterActionIdleTime < Time.time)
		{
			PuffOut();
		}
	}

	public void OnActionState ()
	{
		if (startTime+beforeActionIdleTime+animationTime < Time.time)
		{
			StartIdleLaughing();
		}
	}

	public void StopMovement ()
	{
		jointDrive.mode = JointDriveMode.Velocity;
		moveJoint.targetVelocity = new Vector3(0, 0, 0);
	}

	public void RunLeft ()
	{
		dir = -1;
		state = MonsterDummyScript.States.RUN_LEFT;
		jointDrive.mode = JointDriveMode.Velocity;
		moveJoint.targetVelocity = new Vector3(-moveSpeed, 0, 0);
		// Animation speed scales with movement speed; a moveSpeed of 30 plays the run at normal
		// speed.
		PlayAnim("run", moveSpeed/30);
	}
	
	public void RunRight ()
	{
		dir = 1;
		state = MonsterDummyScript.States.RUN_RIGHT;
		jointDrive.mode = JointDriveMode.Velocity;
		moveJoint.targetVelocity = new Vector3(moveSpeed, 0, 0);
		PlayAnim("run", moveSpeed/30);
	}

	public void OnKick ()
	{
		PlayAnim("Kick", 0.4f);
		// normalizedTime stays at 0.4 or above for the rest of the state, so Shoot repeats on every
		// frame until the state changes (the ball takes only the first), and thingKicked keeps the
		// kick to one.
		if (meshAnim["Kick"].normalizedTime >= 0.4f && football != null)
		{
			MonsterFootball monsterFootball = (MonsterFootball)football.GetComponent(typeof(MonsterFootball));
			monsterFootball.Shoot();
		}
		if (meshAnim["Kick"].normalizedTime >= 0.4f && thingToKick != null && !thingKicked)
		{
			thingKicked = true;
			thingToKick.rigidbody.velocity = kickVelocity;
			thingToKick.rigidbody.angularVelocity = new Vector3(0, 0, kickVelocity.z);
		}
	}

	public void OnLoadCannon ()
	{
		PlayAnim("Load Cannon", 0.4f);
	}

	public void Reset ()
	{
		monsterTrigger.isTriggered = false;
		state = MonsterDummyScript.States.READY_FOR_TRIGGER;
		gameObject.SetActiveRecursively(true);
	}
	
	public void PuffOut ()
	{
		state = States.DEAD;
		
		Puff();
		// Puff must come first, since it reads transform.position for the sound and particles.
		Destroy(gameObject);
	}
	
	private void Puff ()
	{
		Tools.PlaySoundEffectAt(monsterPuffSound, transform.position);
		Instantiate(puffParticlesPrefab, transform.position, transform.rotation);
	}
	
	protected void PlayAnim (string animName)
	{
		PlayAnim(animName, 1);
	}
	
	protected void PlayAnim (string animName, float speed)
	{
		// Already playing animation, fade dat shit
		meshAnim[animName].speed = speed;
		
		// Crossfades when another animation is playing so the change is not abrupt; calling Play
		// directly avoids a fade out of nothing.
		if (meshAnim.isPlaying)
			meshAnim.CrossFade(animName, 0.25f);
		else
			meshAnim.Play(animName);
	}
}
