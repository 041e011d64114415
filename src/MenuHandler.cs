/*
 * Holds the scene-spanning menu controller: its state decides which camera, first screen and
 * preloaded prefabs a newly loaded scene gets. Menu screens report through AddScreen and
 * RemoveScreen, which look up a MenuSound entry to play a delayed one-shot clip and can override
 * the screen's transition time. During a level, LateUpdate opens the pause or calibration screen
 * from input. A shared back sign is found by name, kept across loads, and slid in or out by Update
 * in real time after ShowBackButton or HideBackButton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One inspector entry per menu name; FindMenuSound picks the first entry whose name matches a
/// screen's menuName.
/// </summary>
[Serializable]
public class MenuSound
{
	public enum MenuName
	{
		PRESS_START,
		MAIN,
		OPTIONS,
		LEVEL_SELCET,
		WORLD_SELECT,
		CONTROLLER_SELECT,
		MOVE_OPTIONS,
		MOVE_CALIBRATE,
		MOVE_WARNING,
		CREDITS,
		PAUSE,
		END_LEVEL,
		HUD,
		HINTS,
		UPSELL,
		RESOLUTION
	}
	public MenuName name;
	
	public AudioClip onAddMenu;
	public float onAddMenuVolume = 1f;
	/// <summary>
	/// Seconds before the clip starts; PlayClip turns it into a sample offset and extends the
	/// object's lifetime by it.
	/// </summary>
	public float onAddMenuDelay;
	public AudioClip onRemoveMenu;
	public float onRemoveMenuVolume = 1f;
	public float onRemoveMenuDelay;
	
	public bool overrideTransitionOnTime;
	public float transitionOnTime = 1f;
	
	public bool overrideTransitionOffTime;
	public float transitionOffTime = 1f;
	
}

public class MenuHandler : MonoBehaviour
{
public enum MenuStates {
        SPLASH,
        MAINMENU,
        LOADSCREEN,
        LEVEL,
        LEVELSELECTION,
        LEVELCOMPLETE,
        PAUSEMENU,
        UPSELL,
        POPUP,
        OUTRO,
        INTRO_FROM_MENU,
        INTRO
    }
	
	public static Camera guiCam;
	public static Camera menuCam;
	/// <summary>
	/// Read in Start and OnLevelWasLoaded to choose what the new scene prepares;
	/// CheckForMenuHandler sets it on a freshly spawned handler.
	/// </summary>
	public MenuStates state = MenuHandler.MenuStates.MAINMENU;
	public static MenuHandler instance;
	public GameObject letterBox;
	public static GameObject backButton;
	
	
	public bool pausedForMenu
    {
        get { return !(state == MenuStates.LEVEL); }
    }
	
	public List<MenuSound> MenuSounds = new List<MenuSound>();
	
	public void Awake() {
		instance = this;
		
		
	}

    public void Start()
    {
        // Make sure the controls are valid
        switch (Application.platform)
        {
            // Every branch, default included, selects MOUSE_KEYBOARD, so StartTheFirstScreen's
            // scheme test passes after Start.
            case RuntimePlatform.OSXEditor:
                SettingsHandler.controlScheme = SettingsHandler.ControlScheme.MOUSE_KEYBOARD;
                break;
            case RuntimePlatform.OSXPlayer:
                SettingsHandler.controlScheme = SettingsHandler.ControlScheme.MOUSE_KEYBOARD;
                break;
            case RuntimePlatform.WindowsEditor:
                SettingsHandler.controlScheme = SettingsHandler.ControlScheme.MOUSE_KEYBOARD;
                break;
            default:
                SettingsHandler.controlScheme = SettingsHandler.ControlScheme.MOUSE_KEYBOARD;
                break;
        }
        Debug.Log("controlScheme= "+SettingsHandler.controlScheme);
        guiCam = GameObject.Find("GUI Camera").camera;
        DontDestroyOnLoad(guiCam.gameObject);

        this.gameObject.AddComponent<Ps3MoveInfo>();
        this.gameObject.AddComponent<InputHandler>();
        Debug.Log("Log this!");
        Debug.Log("MenuState: " + state);
        // LEVELSELECTION also starts the first screen here, while OnLevelWasLoaded builds the
        // world selection screen for that state.
        if (state == MenuStates.MAINMENU || state == MenuStates.LEVELSELECTION) {
            menuCam = GameObject.Find("Menu Camera").camera;
            StartTheFirstScreen();
        }

        FindBackButton();
        // Seeds the stamp so the first Update adds one frame's time to backButtonTransPos, not all
        // time since startup.
        lastUpdateTime = Time.realtimeSinceStartup;
    }
	
	/// <summary>
	/// Runs after each scene load; the back sign is looked up again because the new scene may hold
	/// its own BackSign object.
	/// </summary>
	public void OnLevelWasLoaded(int level) {
		FindBackButton();
		
		// If the menu camera was used in a previous level, remove it. A new camera will be placed in the main menu level
		if (menuCam != null) {
			Destroy(menuCam);
			menuCam = null;
		}
		
		// I will always load stuff in the main menu level, so that it will be available when needed
		Resources.UnloadUnusedAssets();
		
		// Each menu state points menuCam at the new scene's camera, loads the shared button
		// prefabs, builds its screen and starts the transition in; loaded assets are not stored.
		if(state == MenuStates.MAINMENU) {
			menuCam = GameObject.Find("Menu Camera").camera;
            Resources.Load("MainMenuButton");
            Resources.Load("LevelButton");
            Resources.Load("ButtonCentered");
            Resources.Load("LevelSelectionBar");
			StartTheFirstScreen();
			Transition.GetInstance().TransIn();
		}
		if(state == MenuStates.LEVELSELECTION) {
			menuCam = GameObject.Find("Menu Camera").camera;
            Resources.Load("MainMenuButton");
            Resources.Load("LevelButton");
            Resources.Load("ButtonCentered");
            Resources.Load("LevelSelectionBar");
			WorldSelectionScreen.Create();
			Transition.GetInstance().TransIn();
		}
		if(state == MenuStates.UPSELL) {
			menuCam = GameObject.Find("Menu Camera").camera;
            Resources.Load("MainMenuButton");
            Resources.Load("LevelButton");
            Resources.Load("ButtonCentered");
            Resources.Load("LevelSelectionBar");
			UpsellScreen.Create();
			Transition.GetInstance().TransIn();
		}
        if (state == MenuStates.LEVEL)
        {
            Resources.Load("Particles_Confetti");
            Resources.Load("Star");
            Resources.Load("LevelCompleteLabel");
            Resources.Load("LevelCompleteButton");
        }
    }
	
	
	/// <summary>
	/// Builds a screen only in the editor or under mouse and keyboard; LANGUAGE 0 gets the
	/// press-start screen, any other value the main menu.
	/// </summary>
	static void StartTheFirstScreen()
    {
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOUSE_KEYBOARD)
        {
            if (SettingsHandler.LANGUAGE == 0)
            {
                PressStartScreen.Create();
            }
            else
            {
                MainMenuScreen.Create();
            }
        }
    }
	
	/// <summary>
	/// Slides the sign along x only: progress is clamped to 0..1 and eased between the world x
	/// values GetWorldPointFromScreen gives for 1.1 and 0.95 at the sign's depth.
	/// </summary>
	public void Update() {
		if (backButton != null && isBackButtonEntering)
        {
            backButtonTransPos = Mathf.Clamp01(backButtonTransPos);
            backButton.transform.position = new Vector3(Tween.easeInOutBack(
                                                            MenuScreen.GetWorldPointFromScreen(new Vector2(1.1f, 0.0f), backButton.transform.position.z, true).x,
                                                            MenuScreen.GetWorldPointFromScreen(new Vector2(0.95f, 0.0f), backButton.transform.position.z, true).x,
                                                            backButtonTransPos),
                                                        backButton.transform.position.y,
                                                        backButton.transform.position.z);
            // The increment below can push progress past 1; the next frame clamps it to exactly 1,
            // draws the end position and clears the flag.
            if (backButtonTransPos == 1.0f)
            {
                isBackButtonEntering = false;
            }
        }

        if (backButton != null && isBackButtonExiting)
        {
            backButtonTransPos = Mathf.Clamp01(backButtonTransPos);
            backButton.transform.position = new Vector3(Tween.easeInOutBack(
                                                            MenuScreen.GetWorldPointFromScreen(new Vector2(0.95f, 0.0f), backButton.transform.position.z, true).x,
                                                            MenuScreen.GetWorldPointFromScreen(new Vector2(1.1f, 0.0f), backButton.transform.position.z, true).x,
                                                            backButtonTransPos),
                                                        backButton.transform.position.y,
                                                        backButton.transform.position.z);
            if (backButtonTransPos == 1.0f)
            {
                isBackButtonExiting = false;
            }
        }

        // Progress grows by 0.99 per real second, so a slide takes about 1.01 s; after 0.5 s it is
        // 0.495. Real time keeps it moving when the time scale is zero.
        backButtonTransPos += (Time.realtimeSinceStartup - lastUpdateTime) * 0.99f;
        lastUpdateTime = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// In a level, a start press opens the pause menu, but not during a transition or while
	/// maxScript's state is DEAD.
	/// </summary>
	public void LateUpdate() {
		if(state == MenuStates.LEVEL) {
			Action popupMenuAction = null;
			
			if (InputHandler.instance != null && InputHandler.instance.start.onDown &&  !Transition.GetInstance().IsInTransition() && GameHandler.instance.maxScript.state.state != MaxStates.States.DEAD)
            {
                popupMenuAction = () => {
					PauseMenuScreen.Create();
				};
            }
			
			// Checked after the start press, so when both fire in one frame the calibration screen
			// wins; its back action reopens the pause menu.
			if (SettingsHandler.controlScheme != SettingsHandler.ControlScheme.JOYPAD && InputHandler.instance != null && Input.GetKeyDown("joystick 8 button 6") &&  !Transition.GetInstance().IsInTransition() && GameHandler.instance.maxScript.state.state != MaxStates.States.DEAD)
            {
                CalibrateScreen.onBack = () => {
					PauseMenuScreen.Create();
				};
				popupMenuAction = () => {
					CalibrateScreen.Create();
				};
            }
			
			// Whichever screen opened, a HudScreen on the handler's own object enters pause mode
			// and the back sign slides in.
			if (popupMenuAction != null)
            {
				popupMenuAction();
                var hudScreen = instance.GetComponent<HudScreen>();
                if (hudScreen != null)
                {
                    hudScreen.EnterPauseMode();
                }
                instance.ShowBackButton();
            }
        }
	}
	
	/// <summary>
	/// The transition-on override is applied only inside the clip check, so an entry without
	/// onAddMenu changes nothing.
	/// </summary>
	internal void AddScreen(MenuScreen menuScreen) {
		var menuSound = FindMenuSound(menuScreen.menuName);
        if (menuSound != null)
        {
            if (menuSound.onAddMenu != null)
            {
                PlayClip(menuSound.onAddMenu, menuSound.onAddMenuDelay, menuSound.onAddMenuVolume);
				
				if (menuSound.overrideTransitionOnTime) {
					menuScreen.transOnTime = menuSound.transitionOnTime;
				}
            }
        }
	}

    internal void RemoveScreen(MenuScreen menuScreen)
    {
        var menuSound = FindMenuSound(menuScreen.menuName);
        if (menuSound != null)
        {
            if (menuSound.onRemoveMenu != null)
            {
                PlayClip(menuSound.onRemoveMenu, menuSound.onRemoveMenuDelay, menuSound.onRemoveMenuVolume);
				
				if (menuSound.overrideTransitionOffTime) {
					menuScreen.transOffTime = menuSound.transitionOffTime;
				}
            }
        }
    }
	
	
	/// <summary>
	/// Linear scan; with duplicate names the first entry wins, and no match returns null.
	/// </summary>
	private MenuSound FindMenuSound(MenuSound.MenuName menuName)
    {
        for (int i = 0; i < MenuSounds.Count; i++)
        {
            if (MenuSounds[i].name == menuName)
            {
                return MenuSounds[i];
            }
        }
        return null;
    }
	
	/// <summary>
	/// Plays a clip on a throwaway object at the handler's position; nothing plays when muted or
	/// when the clip is null.
	/// </summary>
	public static void PlayClip(AudioClip audioClip, float delay, float volume)
    {
        if (SaveHandler.Instance.mute)
        {
            return;
        }
        if (audioClip != null)
        {
            GameObject clipHookup = new GameObject("One shot audio " + audioClip.name);
            clipHookup.transform.position = MenuHandler.instance.transform.position;
            AudioSource audioSource = clipHookup.AddComponent<AudioSource>();
            audioSource.clip = audioClip;
            audioSource.volume = volume;
            // Play takes its delay in samples at 44100 Hz, so a 0.5 s delay becomes 22050 samples.
            audioSource.Play((ulong)(delay * 44100));
            // Removed once delay and clip have both elapsed: a 2 s clip with a 0.5 s delay lives
            // 2.5 s.
            Destroy(clipHookup, audioClip.length + delay);
        }
    }

    //Now using GameObjects as MenuScreenObjects that are stored between levels rather than loading from Resource every time
    private void FindBackButton()
    {
        // Without a BackSign in the scene the previous reference is kept; a found one survives
        // later loads.
        var backSignObject = GameObject.Find("BackSign");
        if (backSignObject != null)
        {
            backButton = backSignObject;
            GameObject.DontDestroyOnLoad(backButton);
        }
    }

    /// <summary>
    /// Restarts progress at 0 and switches Update to the exit slide, cancelling an entry mid-way.
    /// </summary>
    public void HideBackButton()
    {
        if (backButton == null) FindBackButton();
        if (backButton != null)
        {
            isBackButtonEntering = false;
            isBackButtonExiting = true;
            backButtonTransPos = 0;
        }
    }

    private bool isBackButtonEntering, isBackButtonExiting;
    private float backButtonTransPos = 0.0f;
    public void ShowBackButton()
    {
        if (backButton == null) FindBackButton();
        if (backButton != null)
        {
            isBackButtonEntering = true;
            isBackButtonExiting = false;
            backButtonTransPos = 0;
        }
    }
    
    public void SetBackButtonText(string txt)
    {
        // Unlike Show and Hide this does no lookup, so text set before a sign is found is dropped.
        if (backButton == null) return;
        var tmb = (TextMesh)backButton.GetComponentInChildren(typeof(TextMesh));
        if (tmb != null)
        {
            tmb.text = txt;
        }
    }

    private float lastUpdateTime;
	
	
}
