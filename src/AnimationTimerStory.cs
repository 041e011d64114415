/*
 * Runs the intro story: three animations held at speed 0 until startDelay seconds have passed,
 * then effects cued by the camera animation's time, a fade of this object's audio after 35 s, and
 * an exit at 37 s or on menu select. Its clock sums real-time deltas only while timeScale is
 * non-zero, so time spent while inXMBMenu is set is not counted. Exit returns straight to the main
 * menu when the intro came from the menu, and otherwise fades out through Transition, which calls
 * ExecLoad.
 */
using UnityEngine;

public class AnimationTimerStory : MonoBehaviour
{
	public AudioClip flyThroughWoosh;
	public AudioClip letterDrop;
	public AudioClip maxIdea;
	public AudioClip maxSurprised;
	public AudioClip monsterAlive;
	public GameObject animation01;
	public GameObject animation02;
	public AudioClip maxDrawing1;
	public AudioClip maxDrawing2;

	public float startDelay = 5.0f;


	private  AnimationState cameraFly;
	private  AnimationState hand;
	private  AnimationState letter;

	private Component[] storyFades;

	private AudioSource efxSound;
	private float startTime;
	private float time;
	public  float lastTime;
	private bool hasStarted;
	private bool lastFrameFreezed;

	public AlphaTweenForStory endTween;
	private bool isExiting;

    void Awake()
    {
		 // search fadeoutAnimations - delay mod
		 storyFades = GetComponentsInChildren(typeof(AlphaTweenForStory));
		 // Each AlphaTweenForStory below this object gets the same delay as the animations' start.
		 for(int i = 0; i < storyFades.Length; i++)
		 {
			 ((AlphaTweenForStory)storyFades[i]).delay = startDelay;
		 }
	}
	void Start()
	{

		efxSound = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		efxSound.playOnAwake = false;

		hand = animation01.animation["Take 001"];
		letter = animation02.animation["Take 001"];
		cameraFly = animation["Take 001"];

		cameraFly.speed = 0.0f;
		letter.speed = 0.0f;
		hand.speed = 0.0f;
		time = 0.0f;
		startTime = Time.realtimeSinceStartup;
		lastTime = Time.realtimeSinceStartup;


		Time.timeScale = 1.0f;

		if (SaveHandler.Instance != null && !SaveHandler.Instance.backgroundMusic)
		{
			AudioListener.volume = 0.0f;
		}

		Transition.GetInstance().TransIn();
	}

	void Update()
	{
		Time.timeScale = PS3SystemNotificationHandler.inXMBMenu ? 0 : 1;

		if(Time.timeScale != 0)
		{
			// Example: with startDelay 5, a 3 s stretch with timeScale 0 moves the animation start
			// from 5 s to 8 s of real time.
			time = time + (Time.realtimeSinceStartup - lastTime);
		}

		lastTime = Time.realtimeSinceStartup;

		// Speeds change only on the frame the freeze state flips. Before hasStarted, unfreezing
		// leaves them at 0, so the delayed start still decides when motion begins.
		if(!lastFrameFreezed && Time.timeScale == 0.0f){
			cameraFly.speed = 0.0f;
			letter.speed = 0.0f;
			hand.speed = 0.0f;
		} else if (lastFrameFreezed && Time.timeScale == 1.0f && hasStarted){
			cameraFly.speed = 1.0f;
			letter.speed = 1.0f;
			hand.speed = 1.0f;
		}

		lastFrameFreezed = Time.timeScale == 0.0f ? true : false;

		if(startDelay < time && !hasStarted)
		{
			hasStarted = true;
			DelayedStart();
		}

		//efx
		if(cameraFly.time > 9.5f && cameraFly.time < 9.8f && !efxSound.isPlaying)
		{
			efxSound.clip = letterDrop;
			efxSound.Play();
		}
		if(cameraFly.time > 14.7f && cameraFly.time < 15f && !efxSound.isPlaying)
		{
			efxSound.clip = maxIdea;
			efxSound.Play();
		}
		if(cameraFly.time > 17f && cameraFly.time < 17.5f && !efxSound.isPlaying)
		{
			efxSound.clip = maxDrawing1;
			efxSound.Play();
		}
		if(cameraFly.time > 19.8f && cameraFly.time < 21f && !efxSound.isPlaying)
		{
			efxSound.clip = monsterAlive;
			efxSound.Play();
		}
		if(cameraFly.time > 27f && cameraFly.time < 27.5f && !efxSound.isPlaying)
		{
			efxSound.clip = maxDrawing2;
			efxSound.Play();
		}
		//end efx


		if(time > 35.0f && audio.volume > 0.0f)
		{
			audio.volume = audio.volume - 0.01f;
		}

		// isExiting keeps the transition from being started again on later frames. The menu branch
		// loads level 1 at once, with no transition.
		if(time > 37.0f || (InputHandler.instance != null && InputHandler.instance.menuSelect.onDown)) {
			if (!isExiting && MenuHandler.instance != null)	{
				if(MenuHandler.instance.state == MenuHandler.MenuStates.INTRO_FROM_MENU) {
					MenuHandler.instance.state = MenuHandler.MenuStates.MAINMENU;
					Application.LoadLevel(1);
				} else {
					if (LoadHandler.instance != null) {
						isExiting = true;
						LoadHandler.instance.levelToLoad = 2;
						Transition.GetInstance().TransOut("ExecLoad", this.gameObject);
					}
				}
			}
		}
	}

	public void ExecLoad() {
		Time.timeScale = 1.0f;
		LoadHandler.GotoLoadScreen();
	}

	public void DelayedStart()
	{
		cameraFly.speed = 1.0f;
		letter.speed = 1.0f;
		hand.speed = 1.0f;
	}
}
