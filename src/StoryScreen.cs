/*
 * Plays the menu's hand-off into the intro scene. Start captures where the logo and planets are
 * and hides the back button, and Update moves both while entering. Once no transition is running
 * it sets the menu state and asks Transition to fade out and then call LoadIntro, which exits the
 * screen and loads the "Intro" scene.
 */
using UnityEngine;

public class StoryScreen : MenuScreen {
	
	GameObject logo;
	GameObject planets;
	
	Vector3 logoStartPos;
	Vector3 planetsBtnPos;
	
	bool videoStarted;
	
	public StoryScreen() {
	}
	
	public static int videoIndex = 0;
	
	public void Start() {
		
		base.Start();
		
		// Move planets and logo
		logo = GameObject.Find("logo");
		planets = GameObject.Find("planets");
		logoStartPos = logo.transform.position;
		planetsBtnPos = planets.transform.position;
		
		MenuHandler.instance.HideBackButton();
			
	}
	
	public void Update() {
		
		base.Update();
		
		if (isExiting) {
		}
		
		if (isEntering) {
			logo.transform.position = new Vector3(logoStartPos.x, Tween.easeInOutBack(logoStartPos.y, GetWorldPointFromScreen(new Vector2(0f, -0.2f), logoStartPos.z).y, Mathf.Min(transPos * 1.5f, 1)), logoStartPos.z);
			
			planets.transform.position = new Vector3(planetsBtnPos.x, Tween.easeInOutBack(planetsBtnPos.y, GetWorldPointFromScreen(new Vector2(0f, 2), planetsBtnPos.z).y, Mathf.Min(transPos * 2,1)), planetsBtnPos.z);
		}
		
		// The state check makes this run once; TransOut invokes "LoadIntro" by name on this
		// gameObject, so the string must match the method below.
		if (!isEntering && !isExiting && MenuHandler.instance.state != MenuHandler.MenuStates.INTRO_FROM_MENU) {

			MenuHandler.instance.state = MenuHandler.MenuStates.INTRO_FROM_MENU;
			
			Transition.GetInstance().TransOut("LoadIntro", gameObject);
		}
		
	}
	
	public void LoadIntro() {
		
		ExitScreen();
		// Exits the screen first, then loads the scene named "Intro".
		Application.LoadLevel("Intro");
	}
	
	protected override void ExitScreen() {
		
			base.ExitScreen();
	}
	
	public override void GoBack() {
		
		base.GoBack();
		ExitAndOpenScreen(MainMenuScreen.Create);
		
	}
	
	/// <summary>
	/// Adds the screen with a zero exit transition, reuses the PRESS_START menu name and hides the
	/// back button at once.
	/// </summary>
	public static new void Create() {
		StoryScreen screen = MenuHandler.instance.gameObject.AddComponent<StoryScreen>();
		screen.transOffTime = 0.0f;
		screen.menuName = MenuSound.MenuName.PRESS_START;
		MenuHandler.instance.HideBackButton();
	}
}
