/*
 * Builds and animates the options menu. Start creates a caption and six buttons from localized
 * strings, sets the three on/off buttons from values held by SaveHandler, and records where the
 * logo and planets start. Update moves the buttons, title, logo and planets according to transPos
 * while the screen enters or exits, and the buttons slide at staggered speeds. Toggle handlers
 * flip a SaveHandler flag, refresh their button and save at once, while the other handlers leave
 * for the hints, credits or resolution screens and GoBack returns to the main menu.
 */
using UnityEngine;

public class OptionsScreen : MenuScreen {
	
	Label title;
	
	LabelButton hintsBtn;
	LabelButton creditsBtn;
	LabelButton difficultyBtn;
	LabelButton resolutionBtn;
	LabelButton musicBtn;
	LabelButton soundBtn;

	/// <summary>
	/// Screen-space x that the buttons slide to while entering and slide back from while exiting.
	/// </summary>
	const float buttonPos = 0.32f;
	
	/// <summary>
	/// Captured once in Start and used as the fixed start point of the entering tweens, so they
	/// must be read before any animation moves the objects.
	/// </summary>
	Vector3 logoStartPos;
	Vector3 planetsBtnPos;
	
	GameObject logo;
	GameObject planets;
	
	public override void Start () {
		
		base.Start();
		
		// Create Options-title
		title = Label.CreateLabel(Consts.helpAndOptions[SettingsHandler.LANGUAGE].ToUpper(), Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.1f), 3, this);
		// Starts invisible; Update fades it in late in the entering transition.
		title.ChangeAlpha(0);
		
		// Create menu options
		hintsBtn = LabelButton.CreateButton(Consts.hints[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.WIDE_BUTTON, new Vector2(-.75f, 0.25f), 1.5f, Hints, 0, string.Empty, this);
		creditsBtn = LabelButton.CreateButton(Consts.credits[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.WIDE_BUTTON, new Vector2(-.75f, 0.38f), 1.5f, Credits, 1, string.Empty, this);
		resolutionBtn = LabelButton.CreateButton(Consts.resolutionSettings[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.WIDE_BUTTON, new Vector2(-.75f, 0.51f), 1.5f, ChangeResolution, 2, string.Empty, this);
		difficultyBtn = LabelButton.CreateButton(Consts.difficulty[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.ON_OFF_BUTTON, new Vector2(-.75f, 0.64f), 1.5f, Difficulty, 3, string.Empty, this);
		// On/off buttons are set from the saved values so they open showing the current setting.
		difficultyBtn.State(SaveHandler.Instance.childrensMode);
		musicBtn = LabelButton.CreateButton(Consts.music[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.ON_OFF_BUTTON, new Vector2(-.75f, 0.77f), 1.5f, Music, 4, string.Empty, this);
		Debug.Log("in options bgMusic= " + SaveHandler.Instance.backgroundMusic);
		musicBtn.State(SaveHandler.Instance.backgroundMusic);
		soundBtn = LabelButton.CreateButton(Consts.sound[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.ON_OFF_BUTTON, new Vector2(-.75f, 0.9f), 1.5f, Sound, 5, string.Empty, this);
		// Inverted because the button reads as sound on, while the saved flag means muted.
		soundBtn.State(!SaveHandler.Instance.mute);
		
		// With a gamepad the first button is activated so navigation has a starting point; other
		// schemes start with none active.
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD) {
			hintsBtn.Activate();
		}
		
		// Logo and planets
		logo = GameObject.Find("logo");
		planets = GameObject.Find("planets");
		logoStartPos = logo.transform.position;
		planetsBtnPos = planets.transform.position;
		
		MenuHandler.instance.ShowBackButton();
		MenuHandler.instance.SetBackButtonText(Consts.back[SettingsHandler.LANGUAGE]);
		
	}
	
	public override void Update () {
		
		base.Update();
		
		// Exiting title alpha is (0.3 - transPos) * 3, giving 0.9 at transPos 0, 0.45 at 0.15 and
		// 0 from 0.3 on.
		if (isExiting) {
			
			if (transPos < 0.3f)
				title.ChangeAlpha((0.3f - transPos) * 3);
			else
				title.ChangeAlpha(0);
			
			// Each button tweens from the buttonPos point back to its origPos.x. The multipliers
			// fall from 1.75 to 1.0 down the list, so at transPos 0.5 hints has progress 0.875
			// while sound has 0.5. Mathf.Min holds progress at 1 once a button has finished.
			hintsBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonPos, 0), hintsBtn.origPos.z, true).x, hintsBtn.origPos.x, Mathf.Min(transPos * 1.75f, 1));
			creditsBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonPos, 0), creditsBtn.origPos.z, true).x, creditsBtn.origPos.x, Mathf.Min(transPos * 1.6f, 1));
			resolutionBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonPos, 0), resolutionBtn.origPos.z, true).x, resolutionBtn.origPos.x, Mathf.Min(transPos * 1.45f, 1));
			difficultyBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonPos, 0), difficultyBtn.origPos.z, true).x, difficultyBtn.origPos.x, Mathf.Min(transPos * 1.3f, 1));
			musicBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonPos, 0), musicBtn.origPos.z, true).x, musicBtn.origPos.x, Mathf.Min(transPos * 1.15f, 1));
			soundBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonPos, 0), soundBtn.origPos.z, true).x, soundBtn.origPos.x, Mathf.Min(transPos * 1.0f, 1));
			
		}
		
		if (isEntering) {
			
			// Entering title alpha stays 0 until transPos passes 0.7, then starts at (0.7 - 0.6) *
			// 4 = 0.4 and reaches 1 at 0.85.
			if (transPos > 0.7f)
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 4, 1));
			else
				title.ChangeAlpha(0);
			
			// The logo moves toward screen y -0.2 over the first two thirds of the transition and
			// the planets toward y 2 over the first half, while x and z keep their start values.
			logo.transform.position = new Vector3(logoStartPos.x, Tween.easeInOutBack(logoStartPos.y, GetWorldPointFromScreen(new Vector2(0f, -0.2f), logoStartPos.z).y, Mathf.Min(transPos * 1.5f, 1)), logoStartPos.z);
			
			planets.transform.position = new Vector3(planetsBtnPos.x, Tween.easeInOutBack(planetsBtnPos.y, GetWorldPointFromScreen(new Vector2(0f, 2), planetsBtnPos.z).y, Mathf.Min(transPos * 2f, 1)), planetsBtnPos.z);
			
			// Mirror of the exit tween, from origPos.x to the buttonPos point, with the same
			// stagger.
			hintsBtn.x = Tween.easeInOutBack(hintsBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonPos, 0), hintsBtn.origPos.z, true).x, Mathf.Min(transPos * 1.75f, 1));
			creditsBtn.x = Tween.easeInOutBack(creditsBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonPos, 0), creditsBtn.origPos.z, true).x, Mathf.Min(transPos * 1.6f, 1));
			resolutionBtn.x = Tween.easeInOutBack(resolutionBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonPos, 0), resolutionBtn.origPos.z, true).x, Mathf.Min(transPos * 1.45f, 1));
			difficultyBtn.x = Tween.easeInOutBack(difficultyBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonPos, 0), difficultyBtn.origPos.z, true).x, Mathf.Min(transPos * 1.3f, 1));
			musicBtn.x = Tween.easeInOutBack(musicBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonPos, 0), musicBtn.origPos.z, true).x, Mathf.Min(transPos * 1.15f, 1));
			soundBtn.x = Tween.easeInOutBack(soundBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonPos, 0), soundBtn.origPos.z, true).x, Mathf.Min(transPos * 1.0f, 1));
		}
	}
	
	public void Hints() {
		ExitAndOpenScreen(HintsScreen.Create);
	}
	
	public void Credits() {
		ExitAndOpenScreen(CreditsScreen.Create);
	}
	
	/// <summary>
	/// Flips the flag, refreshes the button and saves at once, so the change is stored even if the
	/// screen is not left through GoBack.
	/// </summary>
	public void Difficulty() {
		SaveHandler.Instance.childrensMode = !SaveHandler.Instance.childrensMode;
		difficultyBtn.State(SaveHandler.Instance.childrensMode);
		SaveHandler.Instance.SaveGame();
	}
	
	public void Sound() {
		// The button receives !mute, keeping its on state meaning sound on.
		SaveHandler.Instance.mute = !SaveHandler.Instance.mute;
		soundBtn.State(!SaveHandler.Instance.mute);
		SaveHandler.Instance.SaveGame();
	}
	
	public void Music() {
		SaveHandler.Instance.backgroundMusic = !SaveHandler.Instance.backgroundMusic;
		musicBtn.State(SaveHandler.Instance.backgroundMusic);
		SaveHandler.Instance.SaveGame();
	}
	
	/// <summary>
	/// Before leaving, also points ControlSelectionScreen.onBack at OptionsScreen.Create and saves
	/// the current settings.
	/// </summary>
	public void ChangeResolution() {
		ExitAndOpenScreen(ResolutionScreen.Create);
		ControlSelectionScreen.onBack = Create;
		SaveHandler.Instance.SaveGame();
	}
	
	public override void OnEntered() {
		
		base.OnEntered();
		
	}
	
	/// <summary>
	/// Adds the screen as a component on the MenuHandler object, then sets a one-second enter
	/// transition and the OPTIONS menu name for menu sounds.
	/// </summary>
	public static new void Create() {
		
		OptionsScreen screen = MenuHandler.instance.gameObject.AddComponent<OptionsScreen>();
		screen.transOnTime = 1f;
		screen.menuName = MenuSound.MenuName.OPTIONS;
	}
	
	/// <summary>
	/// Saves before leaving so the toggles are stored, then opens the main menu.
	/// </summary>
	public override void GoBack() {
		base.GoBack();
		SaveHandler.Instance.SaveGame();
		ExitAndOpenScreen(MainMenuScreen.Create);
	}
}
