using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Per-level controller reached through the static instance; the methods after a transition clear
/// it before the level unloads.
/// </summary>
public class GameHandler : MonoBehaviour
{
	public static GameHandler instance = null;
	
	public float timeSpeed = 1.0f;
	public bool freezeMode;
	private bool freezeComboActivated = true;
	public GameObject max;
	public Max maxScript;
	public MaxSounds maxSounds;
	public ActivityArea activityArea;
	public GameObject pen;
	public GameObject penEnd;
	public Pen penScript;
	
	public Score score;
	public Vector3 spawnPoint = new Vector3(0, 0, 0);	
	
	public Camera cam;
	public Camera penCam;
	public CameraScroller camScroller;
	
	public bool lockControls = true;
	public bool inGame;
	public bool levelDone;
	public CopyScreen startFade;
	public AlphaTween fadeToBlack;
	public int startTime;
	public List<ActivityHandler> activtityHandlers = new List<ActivityHandler>();
	public GameObject maxCamera;
	public GameObject endZone;
	public GameObject maxPrefab;
	
	public bool inkPickupMade = false;
	public bool pickupMade = false;
	public bool checkPointMade = false;	
	public bool evilGobo = false;
	public bool lvlStartFade = false;
	
	public AudioListener audioListener;
	
	// How much time player spent on the level - including any retried times
	public float inGameTime  = 0;
	private float lastFrameTime = 0;
	
	public bool beginGamePauseMode = true;
	
	//If more than 6 drawings on screen mute drawing sounds
	public bool disableSoundsOnDrawings = false;		//set if too many drawings on screen
	public bool disableSoundsOnDrawingsBasedOnTrigger = false; //set by a trigger i.e lvl9 
	
	public GameObject levelTitle;

	public void Awake()
	{
		instance = this;
		
		//We load all the level resources (pen, gameHandler)  on game start.
		//If the static assets are not present we are straight into the level
		//And then we need to load them !
		Message messageScr = (Message)FindObjectOfType(typeof(Message));
		if (messageScr == null)
		{
			// Only when the scene starts without static assets, e.g. run straight from the editor;
			// they are then created and Message initialised here.
			GameObject staticAssets = (GameObject)Instantiate((GameObject)Resources.Load("StaticAssets"));
			staticAssets.name = "__staticAssets";
			//init all the static vars;
			messageScr = (Message)FindObjectOfType(typeof(Message));
			messageScr.Init();
		}	
		TimeHandler.Instance.ResetOnStartLevel();
		MenuHandler.instance.state = MenuHandler.MenuStates.LEVEL;
		// Starts unfrozen so the Freeze in Start flips to frozen; the toggle relies on this order.
		Time.timeScale = timeSpeed;
		freezeMode = false;
		cam = (Camera)gameObject.GetComponent(typeof(Camera));
		startTime = (int)Time.realtimeSinceStartup;
		SetStatics();
		score.Init();
		
		if (SettingsHandler.speedMode)
		{
			ChangeToSpeedMode();
		}
		
		if (maxSounds != null)
		{
			maxSounds.Init();
		}
	}

	public void Start()
	{		
		penEnd = penScript.penEnd;
		if (penEnd == null)
		{
			Debug.Log("ERROR could not find :::Pen END");
		}
		
		penScript.Init();	
		
		if (Transition.GetInstance() != null)
		{
			//We load all the level resources (pen, gameHandler)  on game start.
			//But we cant show the level while the cam is facing the wrong direction
			//So make sure to start the black loadscreen ... if we are coming straight into level.
			LoadScreen _scr = (LoadScreen)FindObjectOfType(typeof(LoadScreen));
			if (_scr == null)
			{
				//Level not started with level loading screen in front.. so fade in now
				Transition.GetInstance().TransIn("TransDone", gameObject);
			}
			else
			{
				// A load screen still shows, so fade out first and copy its material to the dummy
				// loader before StartTransIn removes it.
				Transition.GetInstance().TransOut("StartTransIn", gameObject);
				Transition.GetInstance().dummyLoader.renderer.material = _scr.gameObject.renderer.material;
				Transition.GetInstance().dummyLoader.renderer.enabled = true;
			}
		}
		else
		{
			//Menus aren't started with a transIn .. they are already running.
			inGame = true;
		}
		
		levelDone = false;
		
		// Level physics are tuned to this strong gravity.
		Physics.gravity = new Vector3(0, -150.0f, 0);

		if (SettingsHandler.fullMarker)
		{
			ChangeToFullMarker();
		}
		System.GC.Collect();	
		// Freeze toggles; with freezeMode false from Awake this leaves the level frozen at start.
		Freeze();
		Message.Instance.Listen("achievements", this);
	}

	private void ChangeToSpeedMode()
	{
		SettingsHandler.speedMode = true;
		// Also applied on resume in CopyScreen, so the whole level runs 1.65 times faster.
		timeSpeed = 1.65f;
	}
	
	private void ChangeToFullMarker()
	{
		SettingsHandler.fullMarker = true;
		// Infinite ink makes pickups pointless, so they are removed and the pen filled.
		UnityEngine.Object[] inkPowerUps = GameObject.FindSceneObjectsOfType(typeof(InkPowerUp));
		for (int i=0;i<inkPowerUps.Length;i++)
		{
			Destroy(((InkPowerUp)inkPowerUps[i]).gameObject);
		}
		penScript.ReplenishInk(penScript.inkCapacity,true);
	}
	
	public void StartTransIn()
	{
		Transition.GetInstance().TransIn("TransDone", gameObject);
		//disable the load from loadscreen asap so that its not on both simultaneously
		if (Transition.GetInstance().dummyLoader != null)
		{
			Transition.GetInstance().dummyLoader.renderer.enabled = false;
		}
		
		LoadScreen _scr = (LoadScreen)FindObjectOfType(typeof(LoadScreen));
		if (_scr!=null)
		{
			Destroy(_scr.gameObject);
		}
	}
	
	public void TransDone()
	{
		if (Transition.GetInstance().dummyLoader != null)
		{
			Transition.GetInstance().dummyLoader.transform.parent.camera.enabled = false;
		}
		
		inGame = true;
	}
	
	public void UpdateActivityHandlersNow()
	{
		for (int i = 0; i < activtityHandlers.Count; i++)
		{
			if (activtityHandlers[i] != null)
			{
				activtityHandlers[i].UpdateForced();
			}
		}
	}

	public void SetStatics()
	{
		maxScript = (Max)FindObjectOfType(typeof(Max));
		if (maxScript != null)
		{
			max = maxScript.gameObject;
		}
		if (max == null)
		{
			Debug.Log("ERROR could not find :::max");
		}

		
		if (max != null)
		{
			spawnPoint = max.transform.position;
			maxSounds = (MaxSounds)max.GetComponent(typeof(MaxSounds));
		}
		
		if (FindObjectOfType(typeof(EndTrigger)))
		{
			EndTrigger endScr = (EndTrigger)FindObjectOfType(typeof(EndTrigger));
			endZone = endScr.gameObject;
		}

		penScript = (Pen)FindObjectOfType(typeof(Pen));
		pen = penScript.gameObject;
		
		if (pen == null)
		{
			Debug.Log("ERROR could not find :::Pen");
		}

		startFade = (CopyScreen)FindObjectOfType(typeof(CopyScreen));
		if (startFade == null)
		{
			Debug.Log("ERROR could not find :::startFade");
		}

		activityArea = (ActivityArea)FindObjectOfType(typeof(ActivityArea));
		if (activityArea == null)
		{
			Debug.Log("ERROR could not find :::activityArea");
		}
		
		score = (Score)gameObject.GetComponent(typeof(Score));
		camScroller = (CameraScroller)transform.parent.GetComponent(typeof(CameraScroller));
		
		//And grab the listener attached to the active cam
		audioListener = (AudioListener)camScroller.GetComponentInChildren(typeof(AudioListener));
	}


	public void FixedUpdate()
	{
		if (instance != null && instance.maxScript != null)
		{
			// Max updates every physics step even before inGame, while activity handlers wait.
			instance.maxScript.UpdateNow();				
		}
		if (!inGame)
		{
			return ;
		}
	
		for (int i = 0; i < activtityHandlers.Count; i++)
		{
			if (activtityHandlers[i] != null)
			{
				activtityHandlers[i].UpdateNow();
			}
		}
	}
	
	public void DisableSoundsOnDrawings(bool _onOff)
	{
		disableSoundsOnDrawingsBasedOnTrigger = _onOff;	
	}
	
	public void Update()
	{
		if (inGame && !beginGamePauseMode)
		{
			// Counts real time, so frozen time counts too; the else branch resets the clock so
			// menus and the opening pause add nothing.
			inGameTime += (Time.realtimeSinceStartup-lastFrameTime);
			lastFrameTime = Time.realtimeSinceStartup;
		}
		else
		{
			lastFrameTime = Time.realtimeSinceStartup;	
			return;
		}

		if ((instance == null))
		{
			return;
		}

		//Dont let the drawing sounds overwhelm at any time; Slideout w/ too many drawings to stop crackling.
			if (Drawing.drawings.Count>6 || disableSoundsOnDrawingsBasedOnTrigger)
			{
				disableSoundsOnDrawings = true;
			}
			else
			{
				disableSoundsOnDrawings = false;
			}

		// Refinds level objects if they were destroyed, and reinitialises the score for them.
		if ((max == null) || (pen == null))
		{
			SetStatics();
			score.Init();
		}
		
		// Input is ignored while a fade holds lockControls.
		if (lockControls)
		{
			return;	
		}

		//INPUT
		if (InputHandler.instance.freeze.onDown)
		{
			Freeze();
		}
	}

	public void Freeze()
	{
		// A toggle, so callers must know the current state; calling it twice cancels out.
		freezeMode =!freezeMode;
		Debug.Log("Freezemode toggle to freezemoe="+freezeMode);
		
		if(freezeMode)
		{
			Time.timeScale = 0.0f;
			Message.Instance.Send("freeze","OnFreeze",null);
		}
		else
		{
			Time.timeScale = timeSpeed;
			Message.Instance.Send("freeze","OnDefrost",null);
		}
	}
	
	public void GotoMenu()
	{
		if (Transition.GetInstance() != null)
		{
			// Level index 1 holds the menu.
			LoadHandler.GetInstance().levelToLoad = 1;
			Transition.GetInstance().TransOut("ExecGotoMenu", gameObject);
		}
		else
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	

	
	public void NextLevel()
	{
		if (LoadHandler.instance != null)
		{
			LoadHandler.instance.levelToLoad = Application.loadedLevel + 1;
			Transition.GetInstance().TransOut("ExecLoad", gameObject);
		}
		else
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public void RetryLevel()
	{
		Transition.GetInstance().TransOut("ResetLevel", gameObject);
	}
	
	public void ResetLevel()
	{
		Clean();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void ExecLoad()
	{
		// Clears the static first so other scripts stop using this handler during the load.
		instance = null;
		Time.timeScale = 1.0f;
		Clean();
		LoadHandler.GotoLoadScreen();
	}
	
	public void ExecGotoMenu()
	{
// Upsell and outro screens keep their own state instead of returning to level selection.
if (MenuHandler.instance.state != MenuHandler.MenuStates.UPSELL && MenuHandler.instance.state != MenuHandler.MenuStates.OUTRO)
{
	   MenuHandler.instance.state = MenuHandler.MenuStates.LEVELSELECTION;
}
		Clean();
		Application.LoadLevel(1);		
	}
	
	public void Clean()
	{
		HudScreen hud = MenuHandler.instance.GetComponent<HudScreen>();
		if (hud != null)
		{
			hud.Exit();
		}
		
		// Static lists would otherwise keep destroyed objects from this level into the next one.
		CollisionDecals.decals = new List<GameObject>(); 
		Drawing.drawings = new List<Drawing>();
		StopAllCoroutines();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		Message.Instance.Clean();
		
		// Timescale goes back to 1 because frozen play leaves it at zero and the next scene would
		// start stopped.
		instance = null;
		Time.timeScale = 1.0f;
		Destroy(this);
	}
}
