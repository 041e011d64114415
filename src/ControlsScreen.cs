/*
 * Shows the control layout for the scheme already stored in SettingsHandler, with an OK button.
 * The icon and button slide in from off-screen left to the centre on entry and back out on exit,
 * while the title fades. OK continues to the options screen, and back goes to whatever screen
 * onBack names, such as the selection screen that set it.
 */
using System;

using UnityEngine;

public class ControlsScreen : MenuScreen {
	private Label title;

	public static Action onBack = null;

	private LabelIcon controls;

	private LabelButton activate;

	private LabelIcon.LabelIconType icon;

	// Use this for initialization
	public void Start () {
        base.Start();

		title = Label.CreateLabel(Consts.controls[SettingsHandler.LANGUAGE], Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.075f), 3f, this);

        title.ChangeAlpha(0f);

		// JOYPAD and MOUSE_KEYBOARD share one layout. A scheme with no case here keeps the field's
		// default enum value.
		switch(SettingsHandler.controlScheme)
		{
			case SettingsHandler.ControlScheme.MOVE:
				icon = LabelIcon.LabelIconType.CONTROL_SCHEMES_B;
				break;
			case SettingsHandler.ControlScheme.JOYPAD:
			case SettingsHandler.ControlScheme.MOUSE_KEYBOARD:
				icon = LabelIcon.LabelIconType.CONTROL_SCHEMES_C;
				break;
			case SettingsHandler.ControlScheme.MOVE_AND_OTHER:
				icon = LabelIcon.LabelIconType.CONTROL_SCHEMES_A;
				break;
		}

        // Created off-screen at x -0.5, which becomes origPos for the slide in Update.
        controls = LabelIcon.CreateLabel(icon, new Vector2(-0.5f, 0.5f), new Vector2(19,19), this);

        activate = LabelButton.CreateButton(Consts.ok[SettingsHandler.LANGUAGE], LabelButton.ButtonType.CS_SELECT_BUTTON, new Vector3(-0.5f, 0.88f), 1.5f, Select, 0, string.Empty, this);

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
			

            // Exit tweens from screen centre back to the off-screen creation position.
            controls.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0), controls.origPos.z).x, controls.origPos.x, Mathf.Min(transPos, 1));
			activate.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0), activate.origPos.z).x, activate.origPos.x, Mathf.Min(transPos, 1));
		}
		
		if(isEntering)
		{
			// The title fades in at 0.4 when transPos passes 0.7 and reaches full alpha at 0.85.
			if(transPos > 0.7f)
			{
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 4f, 1f));
			}
			else
			{
				title.ChangeAlpha(0f);
			}
			
            controls.x = Tween.easeInOutBack(controls.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0), controls.origPos.z).x, Mathf.Min(transPos, 1));
			activate.x = Tween.easeInOutBack(activate.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0), activate.origPos.z).x, Mathf.Min(transPos, 1));
		}
	}

	public void Select()
	{
		ExitAndOpenScreen(OptionsScreen.Create);
	}

    public override void GoBack()
    {
        base.GoBack();

        // Unlike the other screens, onBack is not cleared here, so it stays set after use.
        ExitAndOpenScreen(onBack);
    }

	public new static void Create()
	{
		ControlsScreen cs = MenuHandler.instance.gameObject.AddComponent<ControlsScreen>();
		cs.transOnTime = 1f;
		cs.transOffTime = 1f;
		cs.menuName = MenuSound.MenuName.CONTROLLER_SELECT;
	}
}
