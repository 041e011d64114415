/*
 * Runs the main menu: four stacked buttons that slide in from the left, plus a logo and a planets
 * object from the scene that move while entering. The buttons are play, help and options, story,
 * and a fourth that is unlock-full in trial builds and achievements otherwise. Each button hands
 * off through ExitAndOpenScreen to another screen's Create, except Buy, which stays here. Back
 * quits the application.
 */
using UnityEngine;

public class MainMenuScreen : MenuScreen {
	LabelButton playGameBtn;
	LabelButton optionsBtn;
	LabelButton storyBtn;
	LabelButton achsBtn;
	LabelButton buyBtn;

	Vector3 logoStartPos;
	/// <summary>
	/// Start positions of the scene objects found in Start; the entering tween measures from them.
	/// </summary>
	Vector3 planetsBtnPos;
	GameObject logo;
	GameObject planets;

	const float buttonXPos = 0.27f;

	public void Start() {
		base.Start();
		
		// Buttons start at screen x -0.25 and are tweened to buttonXPos, and indices 0 to 3 give
		// their order. With a joypad, the play button starts selected.
		playGameBtn = LabelButton.CreateButton(Consts.play_game[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.NORMAL_BUTTON, new Vector2(-0.25f, 0.45f), 2f, PlayGame, 0, "", this);
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD) {
			curIndex = 0;
			playGameBtn.Activate();
		}
		optionsBtn = LabelButton.CreateButton(Consts.helpAndOptions[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.NORMAL_BUTTON, new Vector2(-0.25f, 0.6f), 2f, this.ShowOptions, 1, "", this);
		storyBtn = LabelButton.CreateButton(Consts.story[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.NORMAL_BUTTON, new Vector2(-0.25f, 0.75f), 2f, this.Story, 2, "", this);

		// Only one of buyBtn and achsBtn is created. Update picks which to move by testing buyBtn
		// for null.
		if (SettingsHandler.isTrial) {
			buyBtn = LabelButton.CreateButton(Consts.upsellScreenUnlockFull[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.NORMAL_BUTTON, new Vector2(-0.25f, 0.9f), 2f, this.Buy, 3, "", this);
		} else {
			achsBtn = LabelButton.CreateButton(Consts.achievements[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.NORMAL_BUTTON, new Vector2(-0.25f, 0.9f), 2f, this.Achievements, 3, "", this);
		}

		logo = GameObject.Find("logo");
		planets = GameObject.Find("planets");

		logoStartPos = logo.transform.position;
		planetsBtnPos = planets.transform.position;

		MenuHandler.instance.ShowBackButton();
		MenuHandler.instance.SetBackButtonText(Consts.quit[SettingsHandler.LANGUAGE]);
	}

	public void Update() {
		base.Update();

		if (isExiting) {
			// Exiting reverses the entering tween, from buttonXPos back to each start x. Higher
			// rates finish first: play at transPos 0.571, options at 0.667, story at 0.8 and the
			// last button at 1.
			playGameBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonXPos, 0), playGameBtn.origPos.z).x, playGameBtn.origPos.x, Mathf.Min(transPos * 1.75f, 1f));
			optionsBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonXPos, 0), optionsBtn.origPos.z).x, optionsBtn.origPos.x, Mathf.Min(transPos * 1.5f, 1f));
			storyBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonXPos, 0), storyBtn.origPos.z).x, storyBtn.origPos.x, Mathf.Min(transPos * 1.25f, 1f));
			if (buyBtn != null) {
				buyBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonXPos, 0), buyBtn.origPos.z).x, buyBtn.origPos.x, Mathf.Min(transPos * 1f, 1f));
			} else {
				achsBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(buttonXPos, 0), achsBtn.origPos.z).x, achsBtn.origPos.x, Mathf.Min(transPos * 1f, 1f));
			}
		}

		if (isEntering) {
			// The logo moves toward screen y 0.2 and the planets toward 1.25, both finishing by
			// transPos 0.5. Neither is moved while exiting.
			logo.transform.position = new Vector3(logoStartPos.x, Tween.easeInOutBack(logoStartPos.y, GetWorldPointFromScreen(new Vector2(0, 0.2f), logoStartPos.z, false).y, Mathf.Min(transPos * 2f, 1f)), logoStartPos.z);
			planets.transform.position = new Vector3(planetsBtnPos.x, Tween.easeInOutBack(planetsBtnPos.y, GetWorldPointFromScreen(new Vector2(0, 1.25f), planetsBtnPos.z, false).y, Mathf.Min(transPos * 2f, 1f)), planetsBtnPos.z);

			playGameBtn.x = Tween.easeInOutBack(playGameBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonXPos, 0), playGameBtn.origPos.z).x, Mathf.Min(transPos * 1.75f, 1f));
			optionsBtn.x = Tween.easeInOutBack(optionsBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonXPos, 0), optionsBtn.origPos.z).x, Mathf.Min(transPos * 1.5f, 1f));
			storyBtn.x = Tween.easeInOutBack(storyBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonXPos, 0), storyBtn.origPos.z).x, Mathf.Min(transPos * 1.25f, 1f));

			if (buyBtn != null) {
				buyBtn.x = Tween.easeInOutBack(buyBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonXPos, 0), buyBtn.origPos.z).x, Mathf.Min(transPos * 1f, 1f));
			} else {
				achsBtn.x = Tween.easeInOutBack(achsBtn.origPos.x, GetWorldPointFromScreen(new Vector2(buttonXPos, 0), achsBtn.origPos.z).x, Mathf.Min(transPos * 1f, 1f));
			}
		}
	}

	public void PlayGame() {
		ExitAndOpenScreen(WorldSelectionScreen.Create);
	}

	public void ShowOptions() {
		ExitAndOpenScreen(OptionsScreen.Create);
	}

	public void Story() {
		// Story always starts from video 0.
		StoryScreen.videoIndex = 0;
		ExitAndOpenScreen(StoryScreen.Create);
	}

	public void Achievements() {
		ExitAndOpenScreen(AchievementsScreen.Create);
	}

	/// <summary>
	/// Buy leaves the menu open; it only calls SettingsHandler.BuyGame.
	/// </summary>
	public void Buy() {
		SettingsHandler.BuyGame();

	}
	
	public override void OnEntered() {
		base.OnEntered();
	}
	
	/// <summary>
	/// Also shows the cursor when the component is added. Transitions take one second each way.
	/// </summary>
	public static void Create() {
		MainMenuScreen comp = MenuHandler.instance.gameObject.AddComponent<MainMenuScreen>();
		comp.transOnTime = 1;
		comp.transOffTime = 1;
		comp.menuName = MenuSound.MenuName.MAIN;
		CursorHandler.ShowCursor();
	}

	/// <summary>
	/// Back quits the application, matching the quit caption set on the back button in Start.
	/// </summary>
	public override void GoBack() {
		Application.Quit();
	}
}
