/*
 * Options screen for motion-controller settings. It has a sensitivity slider driven by its plus
 * and minus sub-buttons or by the page keys, a calibrate button and, when changeControls is set, a
 * change-control-scheme button. Every change to sensitivity is written to SaveHandler, and the
 * game is saved when the screen tears down. Back only acts when a caller has set onBack
 * beforehand.
 */
using UnityEngine;

public class MoveSettingsScreen : MenuScreen 
{
	/// <summary>
	/// Horizontal screen fraction where the calibrate and change buttons settle.
	/// </summary>
	private const float buttonPos = 0.32f;
	
	private Label title;
	
	/// <summary>
	/// Read in Start and Update; when false, changeBtn is never created and the Update code skips
	/// it.
	/// </summary>
	public static bool changeControls = true;
	
	public static System.Action onBack;

	private LabelButton sensitivityBtn;
	private LabelButton calibrateBtn;
	private LabelButton changeBtn;
	
	public override void Start() 
	{
		base.Start();
		
		title = Label.CreateLabel(Consts.controls[SettingsHandler.LANGUAGE].ToUpper(), Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.1f), 3, this);
		title.ChangeAlpha(0);

		// Index -1 keeps the slider out of up/down navigation, which always moves curIndex to 0 or
		// higher.
		sensitivityBtn = LabelButton.CreateButton(Consts.sensitivity[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.SLIDER_BUTTON, new Vector2(-0.35f, 0.35f), 2, null, -1, string.Empty, this);
		sensitivityBtn.SetSubButtonAction("plus", Plus);
		sensitivityBtn.SetSubButtonAction("minus", Minus);

        calibrateBtn = LabelButton.CreateButton(Consts.calibrate[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.WIDE_BUTTON, new Vector2(-0.75f, 0.65f), 1.5f, 
			new System.Action(Calibrate), 
			0,
			string.Empty,
			this);
		
		if(changeControls)
		{
			changeBtn = LabelButton.CreateButton(Consts.change_control_scheme[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.WIDE_BUTTON, new Vector2(-0.75f, 0.78f), 1.5f,
				Change, 
				1,
                string.Empty,
				this);
		}
		
		sensitivityBtn.value = SaveHandler.Instance.moveSensitivity;
	}
	
	public override void Update()
	{
		base.Update();
		
		if(isExiting)
		{
			if(transPos < 0.3f)
				title.ChangeAlpha((0.3f - transPos)*3);
			else
				title.ChangeAlpha(0);
			
			// The slider's progress is scaled by 1.75, so it reaches its spot at transPos ≈ 0.57;
			// the other buttons use 1.5 and arrive at ≈ 0.67.
			sensitivityBtn.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0), sensitivityBtn.origPos.z, true).x, sensitivityBtn.origPos.x, Mathf.Min(transPos*1.75f, 1));
			
			calibrateBtn.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(buttonPos, 0), calibrateBtn.origPos.z, true).x, calibrateBtn.origPos.x, Mathf.Min(transPos*1.5f, 1));
			
			if(changeControls)
			{
				changeBtn.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(buttonPos, 0), changeBtn.origPos.z, true).x, changeBtn.origPos.x, Mathf.Min(transPos*1.5f, 1));
			}
		}
		
		if(isEntering)
		{
			if(transPos > 0.7f)
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f)*4, 1));
			else
				title.ChangeAlpha(0);
			
			sensitivityBtn.x = Tween.easeInOutBack(sensitivityBtn.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0), sensitivityBtn.origPos.z, true).x, Mathf.Min(transPos*1.75f, 1));
			
			calibrateBtn.x = Tween.easeInOutBack(calibrateBtn.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(buttonPos, 0), calibrateBtn.origPos.z, true).x, Mathf.Min(transPos*1.5f, 1));
			
			if(changeControls)
			{
				changeBtn.x = Tween.easeInOutBack(changeBtn.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(buttonPos, 0), changeBtn.origPos.z, true).x, Mathf.Min(transPos*1.5f, 1));
			}
		}
	}

	public override void HandleButtonPresses ()
	{
		base.HandleButtonPresses ();
		
		// The page keys press the slider's sub-buttons, which run Minus and Plus through the
		// actions set in Start.
		if(InputHandler.instance.prevPage.onDown)
		{
			sensitivityBtn.PressSubButton("minus");
		}
		
		if(InputHandler.instance.nextPage.onDown)
		{
			sensitivityBtn.PressSubButton("plus");
		}
	}
	
	public void Plus() 
	{
		// The new value is copied to SaveHandler at once; it is written to disk in ExitScreen.
		++sensitivityBtn.value;
		SaveHandler.Instance.moveSensitivity = sensitivityBtn.value;
	}
	
	public void Minus() 
	{
		--sensitivityBtn.value;
		SaveHandler.Instance.moveSensitivity = sensitivityBtn.value;
	}

	public void Calibrate()
	{
		ExitAndOpenScreen(CalibrateScreen.Create);
		// Calibration's back target reopens this screen.
		CalibrateScreen.onBack = Create;
	}

	public void Change()
	{
		ExitAndOpenScreen(ControlSelectionScreen.Create);
		// Leaving through the scheme change makes back on the selection screen return to the
		// options screen, not here.
		ControlSelectionScreen.onBack = OptionsScreen.Create;
	}
	
	public static void Create()
	{	
		MoveSettingsScreen pm = MenuHandler.instance.gameObject.AddComponent<MoveSettingsScreen>();
		
		pm.transOnTime = 1;
		
		pm.menuName = MenuSound.MenuName.MOVE_OPTIONS;
	}

	public override void GoBack ()
	{
		base.GoBack ();
		
		// onBack is cleared after use, so a later instance does nothing on back unless a caller
		// sets it again.
		if(onBack != null)
		{
			ExitAndOpenScreen(onBack);
			onBack = null;
		}
	}
	
	protected override void ExitScreen ()
	{
		// Saving happens before base teardown and before any queued screen opens.
		SaveHandler.Instance.SaveGame();
		
		base.ExitScreen ();
	}
}
