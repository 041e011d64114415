/*
 * Lists screen resolutions as buttons plus a fullscreen toggle, and applies the choice straight
 * away. Start makes one button per entry in ResolutionHandler.Instance.allowedResolutions and
 * keeps a matching list so a button index maps to its resolution. It also records which button
 * matches the current display resolution. Handlers write the choice into SaveHandler and call
 * Screen.SetResolution, Update keeps the matching button highlighted and slides all buttons with a
 * stagger, and GoBack saves and returns to the options screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResolutionScreen : MenuScreen {
	
	Label title;
	
	LabelButton fullscreenBtn;
	
	LabelButton backBtn;
	
	float tweenInterval = 0.15f;
	float tweenSpeed;

	int selectedIndex;

	List<ResolutionSetting> resolutions = new List<ResolutionSetting>();
	
	List<ResolutionSetting> allowedResolutions = new List<ResolutionSetting>();
	
	const float buttonPos = 0.2f;
	
	
	public override void Start () {
		
		base.Start();

		SetupAllowedResolutions();
		
		// Create Resolution-title
		title = Label.CreateLabel(Consts.resolutionSettings[SettingsHandler.LANGUAGE].ToUpper(), Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.1f), 3, this);
		title.ChangeAlpha(0);

		// nx stays 0 inside the loop, so resolution buttons form one column at screen x 0.22 with
		// rows 0.1 apart from y 0.25; nx becomes 1 afterwards for the fullscreen button.
		int buttonCount = 0;
		int ny = 0;
		int nx = 0;


		//loop that creates buttons only for working resolutions
		foreach (ResolutionSetting rs in ResolutionHandler.Instance.allowedResolutions) {

			// Added in the same order as buttonCount, so the button with index n refers to
			// resolutions[n].
			resolutions.Add(rs);
			LabelButton button = LabelButton.CreateButton(rs.width + "x" + rs.height, LabelButton.ButtonType.WIDE_BUTTON, new Vector2(0.22f + 0.35f * nx, 0.25f + 0.1f * ny), 1f, ChangeResolution, buttonCount, string.Empty, this);
			// Moved to screen x -0.35 right after creation, the point the entering tweens start
			// from.
			button.transform.position = GetWorldPointFromScreen(new Vector2( -0.35f, 0.25f + 0.1f * ny), 0, true);

			//find our saved resolution index
			if (rs.width == Screen.currentResolution.width) {

				if (rs.height == Screen.currentResolution.height) {
					selectedIndex = buttonCount;
				}
			}

			ny++;
			buttonCount++;
		}
		
		nx++;
		ny = 0;
		//fullscreen button


		fullscreenBtn = LabelButton.CreateButton(Consts.fullscreen[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.ON_OFF_BUTTON, new Vector2(0.22f + 0.33f * nx, 0.25f + 0.1f * ny), 1f, ChangeFullScreenMode, buttonCount, string.Empty, this);
		fullscreenBtn.transform.position = GetWorldPointFromScreen(new Vector2( -0.35f, 0.25f + 0.1f * ny), 0, true);
		fullscreenBtn.State(SaveHandler.Instance.fullscreenMode);

		// Base tween speed for the stagger; with 5 buttons it is 1.75, and button si moves at 1.75
		// - 0.15 * si, so the first runs at 1.75 and the fifth at 1.15.
		tweenSpeed = 1f + tweenInterval * buttons.Count;
		
		MenuHandler.instance.ShowBackButton();
		MenuHandler.instance.SetBackButtonText(Consts.back[SettingsHandler.LANGUAGE]);
	}
	
	public void ChangeFullScreenMode() {

		SaveHandler.Instance.fullscreenMode = !SaveHandler.Instance.fullscreenMode;
		fullscreenBtn.State(SaveHandler.Instance.fullscreenMode);

		// If no resolution has been saved yet, stores the current display resolution so the mode
		// change keeps the same size.
		if (SaveHandler.Instance.resolution == Vector2.zero) {
			SaveHandler.Instance.resolution = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
		}

		Screen.SetResolution((int)SaveHandler.Instance.resolution.x, (int)SaveHandler.Instance.resolution.y, SaveHandler.Instance.fullscreenMode);
		
	}
	
	public void ChangeResolution() {

		// curIndex is the pressed button's index, which is its position in resolutions.
		selectedIndex = curIndex;
		//save the resolution setting
		SaveHandler.Instance.resolution = new Vector2(resolutions[curIndex].width, resolutions[curIndex].height);
		Screen.SetResolution((int)SaveHandler.Instance.resolution.x, (int)SaveHandler.Instance.resolution.y, SaveHandler.Instance.fullscreenMode);
	}
	
	/// <summary>
	/// Linear search that returns true only for an exact width and height match in the local list.
	/// </summary>
	bool CheckAllowedResolution(int width, int height) {
		
		foreach (ResolutionSetting resolutionSetting in allowedResolutions)	{
			if (resolutionSetting.width == width && resolutionSetting.height == height) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Fills the local list with nine fixed width and height pairs.
	/// </summary>
	void SetupAllowedResolutions() {
		
		allowedResolutions.Add(new ResolutionSetting(1920, 1080));
		allowedResolutions.Add(new ResolutionSetting(1366, 768));
		allowedResolutions.Add(new ResolutionSetting(1600, 900));
		allowedResolutions.Add(new ResolutionSetting(1680, 1050));
		allowedResolutions.Add(new ResolutionSetting(1280, 800));
		allowedResolutions.Add(new ResolutionSetting(1920, 1200));
		allowedResolutions.Add(new ResolutionSetting(1024, 768));
		allowedResolutions.Add(new ResolutionSetting(1152, 864));
		allowedResolutions.Add(new ResolutionSetting(1280, 960));
	}
	
	public override void Update () {
		
		base.Update();

		// Once no transition is running, the button for the selected resolution gets its
		// cursor-over state again on every frame.
		if (!isEntering && !isExiting) {
			this.buttons[selectedIndex].OnCursorOver();
		}
		
		int si = 0;
		if (isExiting) {	
			
			if (transPos < 0.3f)
				title.ChangeAlpha((0.3f - transPos) * 3);
			else
				title.ChangeAlpha(0);
			
			foreach (LabelButton btn in buttons) {
				
				// si counts buttons in list order, so each one gets a lower speed than the one
				// before it.
				btn.x = Tween.easeInOutBack(btn.origPos.x, GetWorldPointFromScreen(new Vector2(-0.35f, 0), btn.origPos.z, true).x, Mathf.Min(transPos * (tweenSpeed - tweenInterval * si), 1));
				si++;
			}
		}
		
		if (isEntering) {
			
			if (transPos > 0.7f)
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 4, 1));
			else
				title.ChangeAlpha(0);
			
			foreach (LabelButton btn in buttons) {
				
				btn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(-0.35f, 0), btn.origPos.z, true).x, btn.origPos.x, Mathf.Min(transPos * (tweenSpeed - tweenInterval * si), 1));
				si++;
			}
		}
	}
	
	public override void OnEntered() {
		
		base.OnEntered();
		
		MenuHandler.instance.ShowBackButton();
		MenuHandler.instance.SetBackButtonText(Consts.back[SettingsHandler.LANGUAGE]);
	}
	
	/// <summary>
	/// Adds the screen to the MenuHandler object with a one-second enter transition and the
	/// RESOLUTION menu name.
	/// </summary>
	public static new void Create() {
		
		ResolutionScreen screen = MenuHandler.instance.gameObject.AddComponent<ResolutionScreen>();
		screen.transOnTime = 1f;
		screen.menuName = MenuSound.MenuName.RESOLUTION;
	}
	
	/// <summary>
	/// Saves the chosen resolution and fullscreen mode, then reopens the options screen.
	/// </summary>
	public override void GoBack() {
		base.GoBack();
		SaveHandler.Instance.SaveGame();
		ExitAndOpenScreen(OptionsScreen.Create);
	}
}
