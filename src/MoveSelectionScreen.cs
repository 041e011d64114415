/*
 * Lets the player pick one of two controller setups, shown as two icons with select buttons. They
 * start off-screen at horizontal fractions -0.5 and 1.5 and slide to 0.25 and 0.75 on entry, then
 * back out on exit. Navigation is horizontal and does not wrap. Choosing a setup stores the
 * control scheme and exits with no queued screen, so the ExitScreen override opens the controls
 * screen. Back goes to the controller selection screen instead.
 */
using UnityEngine;

public class MoveSelectionScreen : MenuScreen 
{
	private Label title;
	
	private LabelIcon controls_move;
	private LabelIcon controls_move_plus;
	
	private LabelIcon connect_move;
	
	private LabelButton activate_move;
	private LabelButton activate_move_plus;
	
	
	private bool moveDetected;
	
	private float moveConnectedTime;
	
	public void Start() 
	{
		base.Start();
		
		verticalButtons = false;
		wrapMenuOptions = false;
		
		title = Label.CreateLabel(Consts.controls[SettingsHandler.LANGUAGE], Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.075f), 3, this);
		title.ChangeAlpha(0);

		controls_move = LabelIcon.CreateLabel(LabelIcon.LabelIconType.CONTROL_SELECT_MOVE, 
			new Vector2(-0.5f, 0.5f), 
			new Vector2(15,15),
			this);
		
		controls_move_plus = LabelIcon.CreateLabel(LabelIcon.LabelIconType.CONTROL_SELECT_MOVE_PLUS, 
			new Vector2(1.5f, 0.5f), 
			new Vector2(15,15),
			this);
		
		activate_move = LabelButton.CreateButton(Consts.select[SettingsHandler.LANGUAGE], LabelButton.ButtonType.CS_SELECT_BUTTON, new Vector3(-0.5f, 0.8f),1.5f, 
			new System.Action(Select_Move), 
			0,
			string.Empty,
			this);
		
		activate_move_plus = LabelButton.CreateButton(Consts.select[SettingsHandler.LANGUAGE], LabelButton.ButtonType.CS_SELECT_BUTTON, new Vector3(1.5f, 0.8f), 1.5f,
			new System.Action(Select_Move_Plus),
			1,
			string.Empty,
			this);
	}
	
	public void Update()
	{
		base.Update();
		
		if(isExiting)
		{
			if(transPos < 0.3f)
				title.ChangeAlpha((0.3f - transPos)*3);
			else
				title.ChangeAlpha(0);
			
			// During the exit, each widget eases from its on-screen column back to origPos.x as
			// transPos goes from 0 to 1.
			controls_move.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.25f, 0), controls_move.origPos.z, true).x, controls_move.origPos.x, Mathf.Min(transPos, 1));
			activate_move.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.25f, 0), activate_move.origPos.z, true).x, activate_move.origPos.x, Mathf.Min(transPos, 1));
			
			controls_move_plus.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.75f, 0), controls_move_plus.origPos.z, true).x, controls_move_plus.origPos.x, Mathf.Min(transPos, 1));
			activate_move_plus.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.75f, 0), activate_move_plus.origPos.z, true).x, activate_move_plus.origPos.x, Mathf.Min(transPos, 1));
		}
		
		if(isEntering)
		{
			// The title stays invisible until transPos passes 0.7 and reaches full alpha at 0.85.
			if(transPos > 0.7f)
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f)*4, 1));
			else
				title.ChangeAlpha(0);
			
			
			// During entry, each widget eases from origPos.x to its column; the column's x is
			// recomputed every frame from the current screen size.
			controls_move.x = Tween.easeInOutBack(controls_move.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.25f, 0), controls_move.origPos.z, true).x, Mathf.Min(transPos, 1));
			activate_move.x = Tween.easeInOutBack(activate_move.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.25f, 0), activate_move.origPos.z, true).x, Mathf.Min(transPos, 1));
			
			controls_move_plus.x = Tween.easeInOutBack(controls_move_plus.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.75f, 0), controls_move_plus.origPos.z, true).x, Mathf.Min(transPos, 1));
			activate_move_plus.x = Tween.easeInOutBack(activate_move_plus.origPos.x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.75f, 0), activate_move_plus.origPos.z, true).x, Mathf.Min(transPos, 1));
		}
	}
		
	public void Select_Move()
	{
		SettingsHandler.controlScheme = SettingsHandler.ControlScheme.MOVE;
		// Exit without a queued screen is the signal ExitScreen uses to open ControlsScreen.
		Exit();
	}
	
	public void Select_Move_Plus()
	{
		SettingsHandler.controlScheme = SettingsHandler.ControlScheme.MOVE_AND_OTHER;
		Exit();
	}
	
	protected override void ExitScreen ()
	{
		if(screenToOpen == null)
		{
			// Sets the controls screen's back target to this screen's Create before opening it.
			ControlsScreen.onBack = Create;
			ControlsScreen.Create();
		}			
		
		base.ExitScreen ();
	}
	
	public override void GoBack()
	{
		base.GoBack();
			
		// Sets screenToOpen, so ExitScreen skips opening ControlsScreen.
		ExitAndOpenScreen(ControlSelectionScreen.Create);
	}
	
	public static void Create()
	{	
		MoveSelectionScreen pm = MenuHandler.instance.gameObject.AddComponent<MoveSelectionScreen>();
		
		pm.transOnTime = 1;
		pm.transOffTime = 1;
		pm.menuName = MenuSound.MenuName.CONTROLLER_SELECT;
	}
}
