/*
 * Plays the player character's sound effects in time with the music. Gameplay code sets the public
 * flags such as jump, run or land, and Tick turns the set flags into sounds. Metronom.Tick calls
 * Tick through GameHandler.instance.maxSounds on every eighth-beat step. Init must run first:
 * until it sets started, Tick, Update and collisions do nothing. Update watches vertical speed for
 * extreme jumps and records the direction in extremeJumpState, which the next landing in Tick
 * reads to pick a hard-landing sound. Collisions take the footstep clip from the touched surface's
 * ObjectAttributes.
 */
using UnityEngine;

public class MaxSounds : MonoBehaviour {

	// Sound class for Max, preloads audio sources on unity.
	public float walkVol;
	public float jumpVol = 0.6f;
	public float extJumpVol;
	public AudioClip jumpClip;
	public AudioClip extJumpUpClip;
	public AudioClip extJumpDownClip;
	public AudioClip maxLandHardSound;
	public AudioClip maxHangSound;
	public AudioClip maxClimbSound;
	public AudioClip maxQuickClimbSound;
	public AudioClip maxSlideSound;
	public AudioClip maxDeathSound;
	
	AudioSource jumpSnd;
	AudioSource maxLandHard;
	AudioSource maxSlide;
	AudioSource maxClimb;
	AudioSource maxQuickClimb;
	AudioSource maxHang;
	AudioSource maxDeath;
	AudioSource extremeJumpUp;
	AudioSource extremeJumpDown;
	AudioSource footstep;
	
	int oldBeatSub4 = -10;
	int oldBeatSub8 = -10;
	
	public bool grab;
	public bool jump;
	public bool run;
	public bool slide;
	public bool climb;
	public bool land;
	public bool quickClimb;
	public bool stop;
	
	MaxStates maxState;
	/// <summary>
	/// 0 means no extreme jump, 1 rising faster than 100 units per second, 2 falling faster; Update
	/// sets it and a landing in Tick clears it.
	/// </summary>
	int extremeJumpState = 0;
	/// <summary>
	/// Cycles 0 to 3 to vary footstep pitch across successive run ticks.
	/// </summary>
	int walkCounter = 0;
	
	int curBeatSub8 = 0;
	int curBeatSub4 = 0;
	bool maxRun;
	bool playBeatSub8;
	bool playBeatSub4;
	
	bool landHard = false;
	public float extremeJumpVolume;
	public bool debug;
	
	/// <summary>
	/// Guards Tick, Update and OnCollisionEnter against running before Init has created the
	/// sources.
	/// </summary>
	bool started = false;
	// Sets up the audio sources for every sound in this init-function.
	public void Init(){
		maxState = GameHandler.instance.maxScript.state;
		maxLandHard = gameObject.AddComponent("AudioSource") as AudioSource;
		maxLandHard.clip = maxLandHardSound;
		maxLandHard.playOnAwake = false;
		maxLandHard.loop = false;
	
		maxClimb = gameObject.AddComponent("AudioSource") as AudioSource;
		maxClimb.clip = maxClimbSound;
		maxClimb.playOnAwake = false;
		
		maxQuickClimb = gameObject.AddComponent("AudioSource") as AudioSource;
		maxQuickClimb.clip = maxQuickClimbSound;
		maxQuickClimb.playOnAwake = false;
	
		maxHang = gameObject.AddComponent("AudioSource") as AudioSource;
		maxHang.clip = maxHangSound;
		maxHang.playOnAwake = false;
		
		jumpSnd = gameObject.AddComponent("AudioSource") as AudioSource;
		jumpSnd.clip = jumpClip;
		jumpSnd.playOnAwake = false;
		
		maxSlide = gameObject.AddComponent("AudioSource") as AudioSource;
		maxSlide.clip = maxSlideSound;
		maxSlide.playOnAwake = false;
		
		maxDeath = gameObject.AddComponent("AudioSource") as AudioSource;
		maxDeath.clip = maxDeathSound;
		maxDeath.playOnAwake = false;
		
		extremeJumpUp = gameObject.AddComponent("AudioSource") as AudioSource;
		extremeJumpUp.clip = extJumpUpClip;
		extremeJumpUp.playOnAwake = false;
		extremeJumpUp.volume = extJumpVol;
		
		extremeJumpDown = gameObject.AddComponent("AudioSource") as AudioSource;
		extremeJumpDown.clip = extJumpDownClip;
		extremeJumpDown.playOnAwake = false;
		extremeJumpDown.volume = extJumpVol;
		
		// footstep gets no clip here; OnWalkSound supplies it from the surface touched, so run and
		// land ticks before the first collision with an ObjectAttributes surface have no clip to
		// play.
		footstep = gameObject.AddComponent("AudioSource") as AudioSource;
		footstep.volume = walkVol;
		footstep.playOnAwake = false;
		
		started = true;
	}
	// Tick acts like an update call from the Metronom to keep tune with the music.
	public void Tick(){
		if(!started){
			return;
		}
		
		if(!GameHandler.instance.inGame){
			return;
		}
		// While paused, six of the sources are stopped rather than paused, so they start from the
		// beginning when played again; flags stay set and are handled on the first tick after
		// unpausing.
		if(Time.timeScale == 0){
			extremeJumpDown.Stop();
			extremeJumpUp.Stop();
			footstep.Stop();
			jumpSnd.Stop();
			maxSlide.Stop();
			maxQuickClimb.Stop();
			return;
		}
		
		// climb, quickClimb, jump and grab are cleared only when their sound could start, so a
		// request made while the same sound still plays is kept and retried on the next tick.
		if(climb){
			if(!maxClimb.isPlaying){
				if(debug){
					Debug.Log("climb");
				}
				maxClimb.Play();
				climb = false;
			}
		}
		if(quickClimb){
			if(!maxQuickClimb.isPlaying){
				if(debug){
					Debug.Log("quickClimb");
				}
				maxQuickClimb.Play();
				quickClimb = false;
			}
		}
		
		if(slide){
			if(debug){
				Debug.Log("slide");
			}
			// Pitch lands between 1.0 and 1.2.
			maxSlide.pitch = Random.Range(0.2f,0.4f)+0.8f;
			maxSlide.Play();
			slide = false;
		}
		if(jump){
			if(!jumpSnd.isPlaying){
				if(debug){
					Debug.Log("jump");
				}
				jumpSnd.volume = jumpVol;
				jumpSnd.Play();
				jump = false;
			}
		}
		if(grab){
			if(!maxHang.isPlaying){
				if(debug){
					Debug.Log("grab");
				}
				maxHang.Play();
				grab = false;
			}
		}
		// run is never cleared here, so a footstep plays on every tick while the caller keeps it
		// set.
		if(run){
			if(debug){
				Debug.Log("run");
			}
			// Successive ticks get pitches 1, 1.1, 1.2 and then a randomised one, after which
			// walkCounter wraps back to 0.
			if(walkCounter == 0){
				footstep.pitch = 1f;
			}
			if(walkCounter == 1){
				footstep.pitch = 1.1f;
			}
			if(walkCounter == 2){
				footstep.pitch = 1.2f;
			}
			if(walkCounter == 3){
				footstep.pitch = 0.9f+Random.Range(0.3f,0.2f);
			}
			
			walkCounter++;
			if(walkCounter == 4){
				walkCounter = 0;
			}
			// Restores walkVol because OnWalkSound sets the volume to 1 whenever the surface clip
			// changes.
			footstep.volume = walkVol;
			footstep.Play();
		}
		if(land){
			if(debug){
				
			}
			// A landing after an extreme jump stops both extreme-jump sounds, plays the hard
			// landing and calls startFade with 0.3 and MusicLvl, the reverse of the arguments
			// Update passed when the jump began. An ordinary landing plays one footstep with a
			// pitch from 0.8 to 1.2.
			if(extremeJumpState == 1 || extremeJumpState == 2){
				if(extremeJumpUp.isPlaying){
					extremeJumpUp.Stop();
				}
				if(extremeJumpDown.isPlaying){
					extremeJumpDown.Stop();
				}
				if(!maxLandHard.isPlaying){
					maxLandHard.Play();
				}
				extremeJumpState = 0;
				AudioMixer.Instance.startFade(0.3f, AudioMixer.Instance.MusicLvl, 0.1f);
				
			}
			else{
				footstep.pitch = Random.Range(0.8f,1.2f);
				footstep.Play();
			}
			land = false;
		}
		
		
	}
	
	// Extreme speed gets attention and should have its own sound accordingly.
	void Update(){
		if(!started){
			return;
		}
		if(AudioMixer.Instance == null){
			return;
		}
		
		// Each direction triggers once: the state check keeps the fade and sound from restarting
		// every frame while speed stays past 100, and a rise followed by a fall past -100 triggers
		// both in turn.
		if(rigidbody.velocity.y > 100f && extremeJumpState != 1){
			AudioMixer.Instance.startFade(AudioMixer.Instance.MusicLvl, 0.3f, 0.5f);
			if(!extremeJumpUp.isPlaying){
				extremeJumpUp.Play();
			}
			extremeJumpState = 1;
		}
		if(rigidbody.velocity.y < -100f && extremeJumpState != 2){
			AudioMixer.Instance.startFade(AudioMixer.Instance.MusicLvl, 0.3f, 0.5f);
			if(!extremeJumpDown.isPlaying){
				extremeJumpDown.Play();
			}
			extremeJumpState = 2;
		}
	}
	// Sets the footstep clip to the walk sound of the surface.
	void OnWalkSound(Object clip){
		// Ignores the clip until the Metronom and GameHandler's maxScript exist.
		if(Metronom.getInstance() == null || GameHandler.instance == null || GameHandler.instance.maxScript == null || clip == null){
			return;
		}
		
		footstep.clip = (AudioClip)clip;
		footstep.volume = 1f;
	}
	
	// Sounds and collision on normal ObjectAttributes.
	void OnCollisionEnter(Collision collision){
		if(!started){
			return;
		}
		// Starts at the touched transform and climbs parents until one carries ObjectAttributes,
		// so child colliders of an attributed object count as its surface.
		Transform t = collision.transform;
		ObjectAttributes att = (ObjectAttributes) t.GetComponent(typeof(ObjectAttributes));
		t = t.parent;
		while(att == null && t != null){
			att = (ObjectAttributes) t.GetComponent(typeof(ObjectAttributes));
			t = t.parent;
		}
		if(att != null && att.walkSound != null){
			OnWalkSound(att.walkSound);
		}
		
	}
	// Deatheffect.
	public void OnDeath(){
		
	}
}
