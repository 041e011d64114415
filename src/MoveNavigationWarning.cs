/*
 * Shows a fixed warning about controller assignment with one button at index 0. Its title and text
 * fade with the transition. The button is enabled only once entry completes and leads to the main
 * menu, while back returns to the calibration screen.
 */
using UnityEngine;

public class MoveNavigationWarning : MenuScreen 
{
	public static System.Action onBack = null;
	
	private Label title;
	private Label text;
	
	private LabelButton pressStartBtn;
	public void Start() 
	{
		base.Start();

		// Created before the labels; it stays inactive until OnEntered.
		pressStartBtn = LabelButton.CreateButton(string.Empty, LabelButton.ButtonType.MOVE_BUTTON, new Vector2(0.5f,0.85f), 3, new System.Action(GotoMainMenu), 0, "moveButton", this);
		
		title = Label.CreateLabel("IMPORTANT", Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.15f), 3, this);

		text = Label.CreateLabel("Make sure the move controller is assigned as Controller 7 and \n the Navigation controller is assigned as Controller 6", Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.35f), 1.5f, this);
		
		title.ChangeAlpha(0);
		text.ChangeAlpha(0);
	}
	
	public void Update()
	{
		base.Update();
		
		if(isExiting)
		{
			// Over the first 0.3 of the exit, the title alpha falls from 0.9 to 0.
			if(transPos < 0.3f)
			{
				title.ChangeAlpha((0.3f - transPos)*3);
				text.ChangeAlpha((0.3f - transPos)*3);
			}
			else
			{
				title.ChangeAlpha(0);
				text.ChangeAlpha((0.3f - transPos)*3);
			}
		}
		
		if(isEntering)
		{
			// The labels stay hidden until transPos 0.6, then ramp in and reach full alpha at
			// about 0.93.
			if(transPos > 0.6f)
			{
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f)*3, 1));
				text.ChangeAlpha(Mathf.Min((transPos - 0.6f)*3, 1));
			}
			else
			{
				title.ChangeAlpha(0);
				text.ChangeAlpha(0);
			}
		}
	}
	
	public override void OnEntered()
	{
		base.OnEntered();
		
		pressStartBtn.Activate();
		pressStartBtn.FadeIn();
	}
	
	public void GotoMainMenu()
	{
		pressStartBtn.Hide();
		ExitAndOpenScreen(MainMenuScreen.Create);
	}
	
	public override void GoBack()
	{
		base.GoBack();
			
		ExitAndOpenScreen(CalibrateScreen.Create);
	}
	
	public static void Create()
	{
		// The component is added to MenuHandler's object; Unity calls Start on a later frame,
		// after these settings are applied.
		MoveNavigationWarning pm = MenuHandler.instance.gameObject.AddComponent<MoveNavigationWarning>();
		
		pm.transOnTime = 1;
		pm.menuName = MenuSound.MenuName.MOVE_WARNING;
	}
}
