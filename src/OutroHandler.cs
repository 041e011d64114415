/*
 * Times the outro on real time that advances only while timeScale is non-zero, and freezes the
 * animation while inXMBMenu sets timeScale to 0. After 11 s it fades the OutroSounds audio. At 12
 * s, or on menu select, it exits through a Transition fade that calls LoadMenu to load level 1.
 */
using UnityEngine;

public class OutroHandler : MonoBehaviour {
	private bool isExiting;
	private float startTime;
	public float time;
	public float lastTime;

	public OutroSounds outroSnd;
	public GameObject animGo;
	private AnimationState anim;

	private bool lastFrameFreezed;

	void Awake() {
	}
	
	void Start() {
		Time.timeScale = 1.0f;
		startTime = Time.realtimeSinceStartup;
		time = 0.0f;
		lastTime = Time.realtimeSinceStartup;
		
		anim = animGo.animation["Take 001"];
		
		Transition.GetInstance().TransIn();
	}
	
	void Update() {
		Time.timeScale = PS3SystemNotificationHandler.inXMBMenu ? 0 : 1;
		
		if(Time.timeScale != 0)
		{
			time = time + (Time.realtimeSinceStartup - lastTime);
		}
		
		lastTime = Time.realtimeSinceStartup;
		
		if(!lastFrameFreezed && Time.timeScale == 0.0f){
			anim.speed = 0.0f;
		} else if (lastFrameFreezed && Time.timeScale == 1.0f){
			anim.speed = 1.0f;
		}
		
		lastFrameFreezed = Time.timeScale == 0.0f ? true : false;

		// With the music off OutroSounds has removed its AudioSource, so there is nothing to fade.
		if(time > 11.0f && outroSnd.audio != null) {
			// Falls 0.05 per frame, so from 1 it is silent after 20 frames.
			outroSnd.audio.volume = outroSnd.audio.volume - 0.05f;
		}
		
		if(time > 12.0f || (InputHandler.instance != null && InputHandler.instance.menuSelect.onDown )) {
			Exit();
		}

		//PAUSE
		if (Application.isEditor) {
			if(Input.GetKeyUp(KeyCode.Space)) { //STEUERUNG PAUSE
				if(Time.timeScale == 1.0f) {
					Time.timeScale = 0.0f; 
				} else {
					Time.timeScale = 1.0f;
				}
			}
		}
	}
	
	void NextStep() {
	}
	
	void Exit() {
		// Exit is called on every frame past 12 s, and isExiting lets only the first call start
		// the transition.
		if(isExiting) return;
		Debug.Log("exit");
		isExiting = true;
		MenuHandler.instance.state = MenuHandler.MenuStates.MAINMENU; 
		Transition.GetInstance().TransOut("LoadMenu", this.gameObject);
	}
	
	public void LoadMenu() {
		Time.timeScale = 1;
		Application.LoadLevel(1);
	}
}
