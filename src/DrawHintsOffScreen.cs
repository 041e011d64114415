/*
 * Asks a yes/no question over a background panel. Yes switches childrensMode off in the save data,
 * No changes nothing, and both exit. After the base exit, ExitScreen calls the doOnExit callback
 * passed to Create, so the caller resumes whichever answer was given.
 */
using UnityEngine;


public class DrawHintsOffScreen : MenuScreen
{	
	public delegate void DoOnExit();
	public DrawHintsOffScreen.DoOnExit doOnExit;

	LabelButton yesBtn;
	LabelButton noBtn;

	LabelIcon background;

	public override void Start ()
	{
		base.Start ();

		yesBtn = LabelButton.CreateButton(Consts.yes[SettingsHandler.LANGUAGE], LabelButton.ButtonType.CS_SELECT_BUTTON, new Vector2(0.35f, 0.88f), 1.8f, Yes, 0, string.Empty, this);
		noBtn = LabelButton.CreateButton(Consts.no[SettingsHandler.LANGUAGE], LabelButton.ButtonType.CS_SELECT_BUTTON, new Vector2(0.65f, 0.88f), 1.8f, No, 1, string.Empty, this);

		background = LabelIcon.CreateLabel(LabelIcon.LabelIconType.DRAW_HINT_OFF_BG, new Vector3(0.5f, 0.45f, 0), Vector2.one * 24f, this);

		verticalButtons = false;
		wrapMenuOptions = false;
	}

	public void Yes()
	{
		SaveHandler.Instance.childrensMode = false;
		Exit();
	}

	public void No()
	{
		Exit();
	}

	public override void Update ()
	{
		base.Update();
	}


	protected override void ExitScreen()
	{
		base.ExitScreen();
		doOnExit();
	}

	public new static void Create(DrawHintsOffScreen.DoOnExit _doOnExit)
	{
		DrawHintsOffScreen d = MenuHandler.instance.gameObject.AddComponent<DrawHintsOffScreen>();
		d.doOnExit = _doOnExit;
		d.transOnTime = 1f;
	}
	
	/// <summary>
	/// Empty, so no base back handling runs and the screen closes only through Yes or No.
	/// </summary>
	public override void GoBack()
	{
		
	}
}
