/*
 * Pauses play and shows a resume, retry and menu overlay. Start shows the cursor, sets the menu
 * state to PAUSEMENU, builds the labels and buttons, and freezes the game by setting
 * Time.timeScale to 0 and clearing inGame. The button handlers start the exit transition and set
 * one of three flags, which ExitScreen reads to restore play, restart the level or go to the menu.
 * Update slides the buttons and fades the labels while the screen enters or exits.
 */
using UnityEngine;

public class PauseMenuScreen : MenuScreen {
	
	Label title;
	LabelButton resumeGameBtn;
	LabelButton retryBtn;
	LabelButton menuBtn;
	LabelButton moveSettingsBtn;
	Label levelTitle;
	
	/// <summary>
	/// Set by Resume, Retry and GotoMenu; ExitScreen checks all three in turn.
	/// </summary>
	bool resumeOnExit;
	bool retryOnExit;
	bool menuOnExit;
	
	public PauseMenuScreen() {
		
	}
	
	public void Start() {
		
		base.Start();
		
		CursorHandler.ShowCursor();
		MenuHandler.instance.ShowBackButton();
		MenuHandler.instance.state = MenuHandler.MenuStates.PAUSEMENU;
		
		// Title
		title = Label.CreateLabel(Consts.paused[SettingsHandler.LANGUAGE].ToUpper(), Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.15f), 3, this);
		title.ChangeAlpha(0);
		
		// Resume game button
		resumeGameBtn = LabelButton.CreateButton(Consts.resume[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.NORMAL_BUTTON, new Vector2(-0.25f, 0.35f), 2, Resume, 0, string.Empty, this);
		// With a gamepad, Resume starts highlighted so navigation has a starting point.
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD) {
			resumeGameBtn.Activate();
		}
		
		// Retry button
		retryBtn = LabelButton.CreateButton(Consts.retry[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.NORMAL_BUTTON, new Vector2(-0.25f, 0.5f), 2, Retry, 1, string.Empty, this);
		
		// Menu button
		menuBtn = LabelButton.CreateButton(Consts.menu[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.NORMAL_BUTTON, new Vector2(-0.25f, 0.65f), 2, GotoMenu, 2, string.Empty, this);
		
		// Stop time
		Time.timeScale = 0;
		
		// Stop game
		GameHandler.instance.inGame = false;
		
		// Level Number
		levelTitle = Label.CreateLabel(Consts.levelNames[(Application.loadedLevel - 2) / 4, SettingsHandler.LANGUAGE] + ": " + (Application.loadedLevel - 1), Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.9f), 2, this);
		levelTitle.ChangeAlpha(0);
		
		
	}
	
	public void Update() {
		
		base.Update();
		
		if (isExiting) {
			
			// Buttons slide back from screen x 0.5 to origPos.x with multipliers 1.75, 1.5 and
			// 1.25, so the top one finishes first.
			resumeGameBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.5f, 0), resumeGameBtn.origPos.z, true).x, resumeGameBtn.origPos.x, Mathf.Min(transPos * 1.75f, 1));
			retryBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.5f, 0), retryBtn.origPos.z, true).x, retryBtn.origPos.x, Mathf.Min(transPos * 1.5f, 1));
			menuBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.5f, 0), menuBtn.origPos.z, true).x, menuBtn.origPos.x, Mathf.Min(transPos * 1.25f, 1));
			
			if (transPos < 0.3f){
				title.ChangeAlpha((0.3f - transPos) * 3);
				
				levelTitle.ChangeAlpha((0.3f - transPos) * 3);
			}
			else {
				title.ChangeAlpha(0);
				
				levelTitle.ChangeAlpha(0);
			}
			
		}
		
		if (isEntering) {
			
			resumeGameBtn.x = Tween.easeInOutBack(resumeGameBtn.origPos.x, GetWorldPointFromScreen(new Vector2(0.5f, 0), resumeGameBtn.origPos.z, true).x, Mathf.Min(transPos * 1.75f, 1));
			retryBtn.x = Tween.easeInOutBack(retryBtn.origPos.x, GetWorldPointFromScreen(new Vector2(0.5f, 0), retryBtn.origPos.z, true).x, Mathf.Min(transPos * 1.5f, 1));		
			menuBtn.x = Tween.easeInOutBack(menuBtn.origPos.x, GetWorldPointFromScreen(new Vector2(0.5f, 0), menuBtn.origPos.z, true).x, Mathf.Min(transPos * 1.25f, 1));
			
			// Title and level name fade in together after transPos 0.6 with alpha (transPos - 0.6)
			// * 3, giving 0.6 at 0.8 and 1 from about 0.93.
			if (transPos > 0.6f) {
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 3, 1));
				
				levelTitle.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 3, 1));
			}
			else {
				title.ChangeAlpha(0);
				
				levelTitle.ChangeAlpha(0);
			}
		}
		
		
	}
	
	public override void HandleButtonPresses() {
		
		// Select presses every button whose index equals curIndex.
		if (InputHandler.instance.menuSelect.onUp || Input.GetKeyDown("joystick 1 button 0")) {
			for (int i = 0; i < buttons.Count; i++) {
				if (buttons[i].index == curIndex) {
					buttons[i].Press();
				}
			}
		}
		
		// On back input, plays the first button's click clip when a button and clip exist and
		// sound is not muted, then calls GoBack, which resumes play.
		if (Input.GetKey("joystick 8 button 1") || Input.GetKeyDown("joystick 1 button 1") || InputHandler.instance.start.onUp) {
			
			// Mouse click sound
			if (buttons.Count > 0 && buttons[0].mouseClick != null && !SaveHandler.Instance.mute)
				audio.PlayOneShot(buttons[0].mouseClick);
			
			GoBack();
		}
		
	}
	
	public override void OnEntered() {
		
		base.OnEntered();
		
	}
	
	/// <summary>
	/// After the base exit, hides the cursor again. The resume branch leaves HUD pause mode,
	/// restores time only when freezeMode is off, turns inGame back on and returns the menu state
	/// to LEVEL.
	/// </summary>
	protected override void ExitScreen() {
		
		base.ExitScreen();
		
		CursorHandler.HideCursor();
		
		if (resumeOnExit) {
			MenuHandler.instance.GetComponent<HudScreen>().ExitPauseMode();
			if (!GameHandler.instance.freezeMode) Time.timeScale = 1;
			GameHandler.instance.inGame = true;
			MenuHandler.instance.state = MenuHandler.MenuStates.LEVEL;
		}
		
		if (retryOnExit) {
			GameHandler.instance.RetryLevel();
		}
		
		if (menuOnExit) {
			
			GameHandler.instance.GotoMenu();
		}
	}
	
	/// <summary>
	/// Hides the back button, starts the exit and marks retry for ExitScreen to act on.
	/// </summary>
	public void Retry() {
		MenuHandler.instance.HideBackButton();
		Exit();
		retryOnExit = true;
	}
	
	public void Resume() {
		MenuHandler.instance.HideBackButton();
		Exit();
		resumeOnExit = true;
	}
	
	public void GotoMenu() {
		Exit();
		menuOnExit = true;
	}
	
	/// <summary>
	/// Opens the move settings screen with changeControls off and onBack set so that backing out
	/// recreates this pause menu.
	/// </summary>
	public void MoveControls() {
		MoveSettingsScreen.changeControls = false;
		ExitAndOpenScreen(MoveSettingsScreen.Create);
		MoveSettingsScreen.onBack = Create;
	}
	
	/// <summary>
	/// Adds the screen to the MenuHandler object with a one-second enter transition, then forces a
	/// garbage collection while play is paused.
	/// </summary>
	public static new void Create() {
		PauseMenuScreen screen = MenuHandler.instance.gameObject.AddComponent<PauseMenuScreen>();
		screen.transOnTime = 1f;
		System.GC.Collect();
	}
	
	/// <summary>
	/// Backing out of the pause menu behaves the same as pressing Resume.
	/// </summary>
	public override void GoBack() {
		base.GoBack();
		Resume();
	}
}
