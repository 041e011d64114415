/*
 * Offers a choice between joypad and Move controls, each shown as an icon with a select button.
 * Start creates both pairs off-screen, left and right. Update slides them to a quarter and three
 * quarters of the screen width on entry, and back to their creation positions on exit. Each frame
 * Update also checks whether a Move controller and the camera are both connected, and shows a
 * connect prompt until they are; Select_Move proceeds only in that case. Select_Joypad opens the
 * controls screen and registers this screen's Create as the way back.
 */
using System;

using UnityEngine;


public class ControlSelectionScreen : MenuScreen {
	private Label title;

	public static Action onBack = null;

	private LabelIcon controls_joy;
	private LabelIcon controls_move;
	private LabelIcon connect_move;

	private LabelButton activate_joy;
	private LabelButton activate_move;
	
	private bool moveDetected = false;

	private float moveConnectedTime = 0f;

	// Use this for initialization
	public void Start () {
        base.Start();

		verticalButtons = false;
		wrapMenuOptions = false;

		title = Label.CreateLabel(Consts.controls[SettingsHandler.LANGUAGE], Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.075f), 3f, this);

        title.ChangeAlpha(0f);


        // Joypad parts start off-screen left at x -0.5, and Move parts start right at 1.5, with
        // the prompt at 2. The tweens in Update use these as origPos.
        controls_joy = LabelIcon.CreateLabel(LabelIcon.LabelIconType.CONTROL_SELECT_JOYPAD, new Vector2(-0.5f, 0.5f), new Vector2(15,15), this);
        controls_move = LabelIcon.CreateLabel(LabelIcon.LabelIconType.CONTROL_SELECT_MOVE, new Vector2(1.5f, 0.5f), new Vector2(15,15), this);
        connect_move = LabelIcon.CreateLabel(LabelIcon.LabelIconType.CONNECT_MOVE, new Vector3(2f, 0.5f), new Vector2(10,2.5f), this);

        activate_joy = LabelButton.CreateButton(Consts.select[SettingsHandler.LANGUAGE], LabelButton.ButtonType.CS_SELECT_BUTTON, new Vector3(-0.5f, 0.8f), 1.5f, Select_Joypad, 0, string.Empty, this);
		activate_move = LabelButton.CreateButton(Consts.select[SettingsHandler.LANGUAGE], LabelButton.ButtonType.CS_SELECT_BUTTON, new Vector3(1.5f, 0.8f), 1.5f, Select_Move, 1, string.Empty, this);
	}
	
	// Update is called once per frame
	public void Update () {
        base.Update();
		
		if(isExiting)
		{


			if(transPos < 0.3f)
			{
				title.ChangeAlpha((0.3f - transPos) * 3f);
			}
			else
			{
				title.ChangeAlpha(0f);
			}
			
            // Exit reverses the entry: each element tweens from its on-screen x back to origPos.x,
            // its creation position.
            controls_joy.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.25f, 0), controls_joy.origPos.z).x, controls_joy.origPos.x, Mathf.Min(transPos, 1));
			activate_joy.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.25f, 0), activate_joy.origPos.z).x, activate_joy.origPos.x, Mathf.Min(transPos, 1));

			controls_move.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.75f, 0), controls_move.origPos.z).x, controls_move.origPos.x, Mathf.Min(transPos, 1));

			activate_move.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.75f, 0), activate_move.origPos.z).x, activate_move.origPos.x, Mathf.Min(transPos, 1));
			
			connect_move.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.75f, 0), connect_move.origPos.z).x, connect_move.origPos.x, Mathf.Min(transPos, 1));
		}
		
		if(isEntering)
		{
			// The title appears only after 0.7, where (0.7 - 0.6) * 4 gives 0.4, and reaches full
			// alpha at 0.85.
			if(transPos > 0.7f)
			{
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 4f, 1f));
			}
			else
			{
				title.ChangeAlpha(0f);
			}
			
            controls_joy.x = Tween.easeInOutBack(controls_joy.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.25f, 0), controls_joy.origPos.z).x, Mathf.Min(transPos, 1));
			activate_joy.x = Tween.easeInOutBack(activate_joy.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.25f, 0), activate_joy.origPos.z).x, Mathf.Min(transPos, 1));
			
			controls_move.x = Tween.easeInOutBack(controls_move.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.75f, 0), controls_move.origPos.z).x, Mathf.Min(transPos, 1));
			
			activate_move.x = Tween.easeInOutBack(activate_move.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.75f, 0), activate_move.origPos.z).x, Mathf.Min(transPos, 1));

			connect_move.x = Tween.easeInOutBack(connect_move.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.75f, 0), connect_move.origPos.z).x, Mathf.Min(transPos, 1));
		}

		// Both the Move controller and the camera must be connected, and the prompt is hidden only
		// then.
		moveDetected = PS3ControllerStatus.isMoveConnected && PS3ControllerStatus.isEyeConnected;

		connect_move.gameObject.SetActiveRecursively(!moveDetected);
	}

	public void Select_Joypad()
	{
		// Set before opening, so backing out of the controls screen reopens this one.
		ControlsScreen.onBack = Create;

		ExitAndOpenScreen(ControlsScreen.Create);
	}

	public void Select_Move()
	{
		// Without a detected Move setup, the button press does nothing.
		if(moveDetected)
		{
			ExitAndOpenScreen(MoveSelectionScreen.Create);
		}
	}

    /// <summary>
    /// Opens the registered onBack screen once and then clears it.
    /// </summary>
    public override void GoBack()
    {
        base.GoBack();
		
		if(onBack != null)
		{
			ExitAndOpenScreen(onBack);
			onBack = null;
		}
    }

	public new static void Create()
	{
		ControlSelectionScreen cs = MenuHandler.instance.gameObject.AddComponent<ControlSelectionScreen>();
		cs.transOnTime = 1f;
		cs.transOffTime = 1f;
		cs.menuName = MenuSound.MenuName.CONTROLLER_SELECT;
	}
}
