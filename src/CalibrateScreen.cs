/*
 * Walks the player through calibrating the Move controller against the screen. Each Move button
 * press advances a step counter from 0 to 2, fading in that step's picture and text. The presses
 * made at steps 1 and 2 sample the controller position as a lower left corner and then a side
 * point. ValidateCalibration turns that pair into a screen size and centre in Ps3MoveInfo. System
 * notifications received between Start and ExitScreen can report a failed calibration, which
 * resets to step 0 and shows the cause once the picture has faded in.
 */
using System;

using UnityEngine;

public class CalibrateScreen : MenuScreen {
	
	private Label title;
	private Label text;
	/// <summary>
	/// Index of the step picture among the screens icon's materials, 0 to 2; Update shows only this
	/// one.
	/// </summary>
	private int step = 0;
	/// <summary>
	/// Fade progress of the current step picture from 0 to 1, taking stepDur seconds.
	/// </summary>
	private float stepTrans = 0f;
	private bool inStepTrans = false;
	private LabelIcon screens;
	
	private float stepDur = 1f;
	
	private string step1Text = Consts.Move_config_step1[SettingsHandler.LANGUAGE];
	private string step2Text = Consts.Move_config_step2[SettingsHandler.LANGUAGE];
	private string invalid = Consts.Move_config_invalid[SettingsHandler.LANGUAGE];
	
	private Vector3 lowerLeft;
	private Vector3 upperPos;
	private Vector3 sidePos; 
	
	private float lastTime;

	/// <summary>
	/// Set by a Calibrating notification, so that only a NotCalibrated notification following one
	/// is treated as an error.
	/// </summary>
	private bool calibrationAttempted;
	
	private bool handlingCalibrationError;
	
	private MoveNotification lastCalibrationError;
	
	public CalibrateScreen()
	{
		
	}

	/// <summary>
	/// Screen to open when calibration ends; shared by all instances and used once, since GoBack
	/// clears it.
	/// </summary>
	public static Action onBack = null;
	
	public void Start()
	{
		base.Start();
		
		screens = LabelIcon.CreateLabel(LabelIcon.LabelIconType.MOVE_SCREENS, new Vector2(0.5f, 0.5f), new Vector2(20f, 20f), this);
		
		title = Label.CreateLabel(Consts.calibrate[SettingsHandler.LANGUAGE].ToUpper(), Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.25f), 2f, this);
		text = Label.CreateLabel(Consts.Calibrate_move_description[SettingsHandler.LANGUAGE], Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.4f), 1.3f, this);
		
		
		title.ChangeAlpha(0f);
		text.ChangeAlpha(0f);
		
		lastTime = 0f;
		
		
		for(int i = 0; i < 3; i++)
		{
			screens.renderer.materials[i].color = Color.clear;
		}
		
		// The handler is removed again in ExitScreen; otherwise the static event would keep
		// calling into this screen.
		PS3SystemNotificationHandler.onMoveNotification += OnMoveNotification;
	}
	
	
	protected override void ExitScreen ()
	{
		PS3SystemNotificationHandler.onMoveNotification -= OnMoveNotification;
		
		base.ExitScreen ();
	}
	
	
	private void OnMoveNotification(MoveNotification moveNotification)
	{
		// A NotCalibrated notification without an earlier Calibrating one is ignored, and each
		// attempt reports at most one error.
		if(moveNotification.notification == PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.Calibrating)
		{
			calibrationAttempted = true;
		}

		if(calibrationAttempted && 
			moveNotification.notification == PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.NotCalibrated)
		{
			calibrationAttempted = false;
			HandleCalibrationError(moveNotification);
		}
	}
	
	
	private bool ValidateCalibration()
	{
		bool valid = false;
		
		// The two sampled points must be more than 40 Move units apart horizontally. Width is that
		// distance and height is width divided by the screen aspect; a 160 unit gap on a 1280 by
		// 720 screen gives a height of 90.
		if(Mathf.Abs(lowerLeft.x - sidePos.x) > 40f)
		{
			valid = true;
			
			float screenAspect = (float)Screen.width / Screen.height;
			
			Ps3MoveInfo.sreenWidthInMoveUnits = Mathf.Abs(lowerLeft.x - sidePos.x);
			Ps3MoveInfo.sreenHeightInMoveUnits = Mathf.Abs(lowerLeft.x - sidePos.x) / screenAspect;
			// The centre lies 0.6 of the height above lowerLeft and 0.15 of the width toward
			// sidePos; with sidePos 160 units to the right this is an offset of (24, 54), and the
			// sign mirrors it when sidePos is on the left.
			Ps3MoveInfo.center = lowerLeft + Vector3.up * Ps3MoveInfo.sreenHeightInMoveUnits * 0.6f + Vector3.right * Ps3MoveInfo.sreenWidthInMoveUnits * 0.15f * Mathf.Sign(sidePos.x - lowerLeft.x);
			
			Ps3MoveInfo.configured = true;
		}
		
		return valid;

	}
	
	
	public void Update()
	{
		base.Update();

		// Frame time comes from the real-time clock, so the step fade does not depend on
		// Time.timeScale.
		float deltaTime = Time.realtimeSinceStartup - lastTime;

		lastTime = Time.realtimeSinceStartup;
		
		if(isExiting)
		{
			// While exiting, only the current step picture stays visible, fading together with the
			// text from 0.9 at transPos 0.
			if(transPos < 0.3f)
			{
				title.ChangeAlpha((0.3f - transPos) * 3f);
				text.ChangeAlpha((0.3f - transPos) * 3f);
				
				for(int i = 0; i < 3; i++)
				{
					screens.renderer.materials[i].color = Color.clear;
				}
				
				screens.renderer.materials[step].color = new Color(1f, 1f, 1f, (0.3f - transPos) * 3f);
			}
			else
			{
				title.ChangeAlpha(0f);
				text.ChangeAlpha((0.3f - transPos) * 3f);
				
				for(int i = 0; i < 3; i++)
				{
					screens.renderer.materials[i].color = Color.clear;;
				}
				
				screens.renderer.materials[step].color = new Color(1f, 1f, 1f, (0.3f - transPos) * 3f);
			}
		}
		
		if(isEntering)
		{
			// Reaches full opacity once transPos is about 0.93.
			float alpha =  Mathf.Min((transPos - 0.6f) * 3f, 1f);
			
			if(transPos > 0.6f)
			{
				title.ChangeAlpha(alpha);
				text.ChangeAlpha(alpha);
			}
			else
			{
				title.ChangeAlpha(0f);
				text.ChangeAlpha(0f);
			}
			
			screens.renderer.materials[step].color = new Color(1f, 1f, 1f, alpha);
		}

		// Fades in the picture of the step just reached; an error's text shows once it is in.
		if(inStepTrans && !isEntering && !isExiting)
		{
			stepTrans = Mathf.Min(stepTrans + deltaTime / stepDur, 1f);
			for(int i = 0; i < 3; i++)
			{
				screens.renderer.materials[i].color = i == step ? new Color(1f, 1f, 1f, stepTrans) : Color.clear;
			}
			if(stepTrans == 1f)
			{
				inStepTrans = false;
				if(handlingCalibrationError)
				{
					SetCalibrationErrorText(lastCalibrationError);
				}
			}
		}
	}
	
	/// <summary>
	/// The Move button steps through the calibration: step 1 takes the lower left corner, step 2 the
	/// side; a result ValidateCalibration rejects starts again from step 1.
	/// </summary>
	public override void HandleButtonPresses()
	{
		base.HandleButtonPresses();
		// Presses during a step fade are dropped, so a step cannot be skipped while its picture
		// appears.
		if(!InputHandler.instance.moveButton.onDown || inStepTrans)
		{
			return;
		}
		if(step == 0)
		{
			NextStep();
			text.SetText(step1Text);
		}
		else if(step == 1)
		{
			lowerLeft = Ps3MoveInfo.movePos;
			NextStep();
			text.SetText(step2Text);
		}
		else
		{
			sidePos = Ps3MoveInfo.movePos;
			if(ValidateCalibration())
			{
				GoBack();
			}
			else
			{
				Restart();
				text.SetText(invalid);
			}
		}
	}
	
	
	private void ShowCalibrationErrorMessage(string headline, string message)
	{
		// Only the message is shown, in the body text label.
		this.text.SetText(message);
	}
	
	private void SetCalibrationErrorText(MoveNotification moveNotification)
	{
		handlingCalibrationError = false;
		
		// The flags are checked in a fixed order and only the first one set is shown; with none
		// set, the text stays as it was.
		if(moveNotification.notification == PS3SystemNotificationHandler.PS3SysNote_ControllerNotification.NotCalibrated)
		{
			if(moveNotification.CalibrationErrorCantFindSphereFlag)
			{
				ShowCalibrationErrorMessage(Consts.calFailSphereNotVisibleHeadline[SettingsHandler.LANGUAGE],Consts.calFailSphereNotVisible[SettingsHandler.LANGUAGE]);
			}
			else if(moveNotification.CalibrationErrorBrightLightingFlag)
			{
				ShowCalibrationErrorMessage(Consts.calFailBrightLightHeadline[SettingsHandler.LANGUAGE],Consts.calFailBrightLight[SettingsHandler.LANGUAGE]);
			}
			else if(moveNotification.CalibrationErrorMotionDetectedFlag)
			{
				ShowCalibrationErrorMessage(Consts.calFailMovementDetectedHeadline[SettingsHandler.LANGUAGE],Consts.calFailMovementDetected[SettingsHandler.LANGUAGE]);
			}
		}
	}
	
	
	private void HandleCalibrationError(MoveNotification moveNotification)
	{
		Debug.Log("************************************************************************HandleCalibrationError : " + moveNotification.ToString());
		
		// The error text is not shown yet: the step fade restarts from the first picture, and
		// Update shows the text when the fade ends.
		lastCalibrationError = moveNotification;

		handlingCalibrationError = true;
		
		inStepTrans = true;
		step = 0;
		stepTrans = 0f;
	}
	
	private void NextStep()
	{
		inStepTrans = true;
		step++;
		stepTrans = 0f;
	}
	
	private void Restart()
	{
		inStepTrans = true;
		// A rejected calibration goes back to step 1, so the next press samples lowerLeft again
		// without repeating the intro step.
		step = 1;
		stepTrans = 0f;
	}
	
	public override void OnEntered()
	{
		base.OnEntered();
	}
	
	
	
	public override void GoBack()
	{
		base.GoBack();
		Debug.Log("Calibrate go back");
		// With no onBack set, only the base GoBack runs.
		if(onBack != null)
		{	
			ExitAndOpenScreen(onBack);
			
			onBack = null;
		}
	}
	
	public static void Create()
	{
		// The screen is added as a component on the MenuHandler object, with a one-second
		// transition.
		CalibrateScreen screen = MenuHandler.instance.gameObject.AddComponent<CalibrateScreen>();
		screen.transOnTime = 1.0f;
		screen.menuName = MenuSound.MenuName.MOVE_CALIBRATE;
	}
}
