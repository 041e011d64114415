/*
 * Runs a helper character that either shows a hint while Max stands in its trigger box or loops a
 * balloon-blowing animation. Awake spawns a pause plane as a child and, for hint characters, adds
 * the trigger collider. Start then chooses the hint prefab for the active control scheme, spawns
 * it hidden and sets the starting state. GoodGoboAnimation reads state on each render to pick
 * frames and calls ThrowDone. Update reads that animation's curFrame to time balloon spawns and
 * restart the loop.
 */
using UnityEngine;

public class Friend : MonoBehaviour {
	public enum States {THROWING, WALKING, HAND_UP, EXPLAINING, IDLE, BALLOON_BLOWING}
	public States state;
	public int dir = 1;
	
	public bool hintGobo = false;
	public GameObject hintPrefab = null;
	public GameObject hintPrefabOverrideMove = null;
	public GameObject hintPrefabOverrideJoypad = null;
	public GameObject hintPrefabOverrideMoveAndJoypad = null;
	private GameObject hintGfx = null;
	private float handUpTime = 3.0f;
	private float idleTime = 3.6f;
	public float hideHintAfterSecs = 0.0f;
	public bool hintShowing = false;
	
	public GameObject pausePlane;
	private float lastTime = 0;
	
	public AudioClip hintBoxSound;
	
	public bool balloonBlower = false;
	
	public GameObject balloonSpawner;
	public int spawnFrame = 0;
	private GoodGoboAnimation anim;
	private bool balloonSpawned = false;
	
	public bool destroyIfNotDKorUK = false;
	
	void Awake (){
		// Destroy is deferred until the end of the frame, so the rest of Awake and Start still run
		// on this object.
		if (destroyIfNotDKorUK && SettingsHandler.LANGUAGE != (int)SettingsHandler.Language.ENGLISH){
			Destroy(transform.parent.gameObject);
		}
		
		// The field is overwritten with the spawned instance, so later code sees the child, placed
		// 3 units below and turned 180 degrees about Y.
		pausePlane = (GameObject)Instantiate(pausePlane, transform.position+Vector3.down*3, Quaternion.AngleAxis(180, Vector3.up));
		pausePlane.transform.parent = transform;
		pausePlane.transform.localScale = new Vector3(0.7f,0.7f,1);
		
		if (hintGobo){
			// The 20x20x10 trigger on the Triggers layer is what raises OnTriggerEnter and
			// OnTriggerExit when Max walks in or out.
			BoxCollider bc = (BoxCollider)gameObject.AddComponent(typeof(BoxCollider));
			bc.size = new Vector3(20,20,10);
			bc.isTrigger = true;
			gameObject.layer = LayerMask.NameToLayer("Triggers");
		}
		
		anim = (GoodGoboAnimation)GetComponent(typeof(GoodGoboAnimation));
	}
	
	void Start () {
		if (hintGobo && hintPrefab != null){
			GameObject hintPrefabToUse = hintPrefab;
			// Each case uses its override only when one is assigned, otherwise hintPrefab stays;
			// schemes not listed always get hintPrefab.
			switch(SettingsHandler.controlScheme){
				case SettingsHandler.ControlScheme.MOVE_AND_OTHER:
					if (hintPrefabOverrideMoveAndJoypad){
						hintPrefabToUse = hintPrefabOverrideMoveAndJoypad;
					}
					break;
				case SettingsHandler.ControlScheme.JOYPAD:
					if (hintPrefabOverrideJoypad){
						hintPrefabToUse = hintPrefabOverrideJoypad;
					}
					break;
				case SettingsHandler.ControlScheme.MOVE:
					if (hintPrefabOverrideMove){
						hintPrefabToUse = hintPrefabOverrideMove;
					}
					break;
			}
			state = States.HAND_UP;
			hintGfx =  (GameObject)Instantiate(hintPrefabToUse, transform.position+Vector3.up*0, Quaternion.AngleAxis(180, Vector3.up));
			ScaleTween st = (ScaleTween)hintGfx.GetComponent(typeof(ScaleTween));
			st.targetScale = new Vector3(10,10,1);
			// The hint starts invisible; ShowHint turns its renderers back on.
			Tools.DeActivateRendererInChildren(hintGfx);
		}
		// Checked after the hint branch, so a balloon blower ends in BALLOON_BLOWING even if it
		// also has a hint.
		if (balloonBlower){
			state = States.BALLOON_BLOWING;
		}
		// HandleMaxDeath, reached through the "maxDeath" message, closes a hint that is still
		// open.
		Message.Instance.Listen("maxDeath", this);
	}
	
	public void HandleMaxDeath(){
		if (hintShowing){
			HideHintNow();
		}
	}
	
	void OnTriggerEnter(Collider col){
		if (col.gameObject == GameHandler.instance.max){
			ShowHint();
		}
	}
	
	void OnTriggerExit(Collider col){
		if (col.gameObject == GameHandler.instance.max){
			HideHintNow();
		}
	}
	
	void Update () {
		if (state == States.BALLOON_BLOWING){
			// balloonSpawned latches so one visit to spawnFrame spawns once, even though a frame
			// lasts several Updates (frames advance every 0.09s); the next line clears the latch
			// once the frame moves on.
			if (anim.curFrame == spawnFrame && !balloonSpawned && balloonSpawner.active){
				((ObjectSpawner)balloonSpawner.GetComponentInChildren(typeof(ObjectSpawner))).Spawn();
				balloonSpawned = true;
			}
			if (anim.curFrame != spawnFrame) balloonSpawned = false;
			// The animation never wraps the balloon range itself, so reaching its last frame (63)
			// rewinds to the first (41) here.
			if (anim.curFrame == anim.balloonCycle[1]){
				StartBlowing();
			}
		}
	}
	
	void StartBlowing(){
		state = States.BALLOON_BLOWING;
		anim.curFrame = anim.balloonCycle[0];
		audio.Play();
		Debug.Log("play sound");
	}
	
	/// <summary>
	/// Called by GoodGoboAnimation when the throw range finishes.
	/// </summary>
	public void ThrowDone(){
		state = States.IDLE;
	}
	
	public void OnSpawn(){
		state = States.THROWING;
	}
	
	void OnDisable(){
		StopAllCoroutines();
	}
	
	public void ShowHint(){
		// Guards against replaying the sound and tween on repeated trigger entries.
		if (hintShowing){
			return;
		}
		Tools.MakeSoundObject(gameObject, transform.position, hintBoxSound, 150);
		state = States.EXPLAINING;
		Tools.ActivateRendererInChildren(hintGfx);
		hintShowing = true;
		// If the hint is closed before the tween ends, TweenDone hides the renderers again.
		hintGfx.SendMessage("StartTween");
	}
	
	public void TweenDone(){
		if (!hintShowing){
			Tools.DeActivateRendererInChildren(hintGfx);
		}
	}
	
	void HideHintNow(){
		// No hintShowing check, so an exit without a prior show still restarts the tween and
		// hides.
		hintGfx.SendMessage("StartTween");
		hintShowing = false;
		state = States.HAND_UP;
		Tools.DeActivateRendererInChildren(hintGfx);
	}
	
}
