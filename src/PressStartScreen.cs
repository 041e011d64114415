/*
 * Shows the opening prompt that leads to the main menu. Start picks the prompt text, button type
 * and input name from the control scheme and hides the button, and OnEntered later activates and
 * fades it in. While entering, Update moves the logo and planets. A select press or a held Space
 * key presses the button, whose callback opens the main menu.
 */
using UnityEngine;

public class PressStartScreen : MenuScreen {

	LabelButton pressStartBtn;
	
	GameObject logo;
	GameObject planets;
	
	Vector3 logoStartPos;
	Vector3 planetsBtnPos;
	
	public PressStartScreen() {
	}
	
	public void Start() {
		
		base.Start();
		
		// KEYBOARD and MOVE share the move-button prompt; every variant uses index -1 and sits at
		// screen (0.5, 0.85).
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.KEYBOARD || SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE)
			pressStartBtn = LabelButton.CreateButton("PRESS MOVE BUTTON", LabelButton.ButtonType.MOVE_BUTTON, new Vector2(0.5f, 0.85f), 3, GotoMainMenu, -1, "moveButton", this);
		else
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD)
			pressStartBtn = LabelButton.CreateButton(Consts.Press_start[SettingsHandler.LANGUAGE], LabelButton.ButtonType.BUTTON_ACTIVATED, new Vector2(0.5f, 0.85f), 2f, GotoMainMenu, -1, "start", this);
		else
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOUSE_KEYBOARD) {
			pressStartBtn = LabelButton.CreateButton("HIT SPACE", LabelButton.ButtonType.BUTTON_ACTIVATED, new Vector2(0.5f, 0.85f), 2f, GotoMainMenu, -1, "start", this);
		}
		
		// Move planets and logo
		logo = GameObject.Find("logo");
		planets = GameObject.Find("planets");
		logoStartPos = logo.transform.position;
		planetsBtnPos = planets.transform.position;
		
		// Kept hidden until OnEntered runs at the end of the enter transition.
		pressStartBtn.Hide();
		
	}
	
	public void Update() {
		
		base.Update();
		
		if (isExiting) {
			
		}
		
		if (isEntering) {
			// The logo tweens over the whole transition toward screen y 0.45, while the planets
			// finish in the first half on their way to y 2.
			logo.transform.position = new Vector3(logoStartPos.x, Tween.easeInOutBack(logoStartPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.45f), logoStartPos.z).y, transPos), logoStartPos.z);
			
			planets.transform.position = new Vector3(planetsBtnPos.x, Tween.easeInOutBack(planetsBtnPos.y, GetWorldPointFromScreen(new Vector2(0f, 2), planetsBtnPos.z).y, Mathf.Min(transPos * 2,1)), planetsBtnPos.z);
			
		}		
		
	}
	
	public override void HandleButtonPresses() {
		
		// menuSelect fires on the frame it goes down, but Space is read for as long as it is held.
		if ((InputHandler.instance.menuSelect.onDown) || Input.GetKey(KeyCode.Space)) {
			pressStartBtn.Press();
		}
		
	}
	
	/// <summary>
	/// Shows the back button for the next screen and hides the prompt before exiting.
	/// </summary>
	public void GotoMainMenu() {
		MenuHandler.instance.ShowBackButton();
		pressStartBtn.Hide();
		ExitAndOpenScreen(MainMenuScreen.Create);
	}
	
	
	public override void OnEntered() {
		
		base.OnEntered();
		pressStartBtn.Activate();
		pressStartBtn.FadeIn();
	}

	
	public static new void Create() {
		
		PressStartScreen screen = MenuHandler.instance.gameObject.AddComponent<PressStartScreen>();
		// Sets a zero exit transition time and the PRESS_START menu name.
		screen.transOffTime = 0;
		screen.menuName = MenuSound.MenuName.PRESS_START;
	}
}
