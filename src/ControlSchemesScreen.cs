/*
 * Presents four control-scheme icons as a horizontal carousel, lets the player step through them
 * with pad, stick or mouse, and stores the chosen one as the game's control scheme. Start builds
 * the icons, the select button and the L1/R1 page arrows. Update animates screen entry and exit,
 * reads input while idle, and drives the slide between schemes. Next and Prev only change
 * curControls and lastScheme and start the slide, and Update then tweens every icon from the
 * lastScheme layout to the curControls layout over transDuration. Select turns the index into a
 * ControlScheme and exits, and ExitScreen opens the press-start screen for schemes other than
 * Move.
 */
using System;

using UnityEngine;
using System.Collections.Generic;

public class ControlSchemesScreen : MenuScreen {
	private Label title;

	public static Action onBack = null;

	private List<LabelIcon> controls;

	private LabelButton selectButton;

	private LabelButton L1;
	private LabelButton R1;

	/// <summary>
	/// Index of the centred icon, 0 to 3. Icon i sits at screen x 0.5 + 0.7*(i - curControls), so
	/// with 1 the icons are at -0.2, 0.5, 1.2 and 1.9.
	/// </summary>
	private int curControls = 1;

	private string debug = string.Empty;

	private bool moveDetected = false;
	
	/// <summary>
	/// Progress of the current scheme slide, from 0 to 1, computed as transTime / transDuration.
	/// </summary>
	private float schemeTransPos = 0f;
	private bool inTrans = false;
	private float transTime = 0f;
	private float transDuration = 1f;

	/// <summary>
	/// Index the slide started from. The icon tween and the outgoing arrows use it.
	/// </summary>
	private int lastScheme = 1;

	private float moveConnectedTime = 0f;

    /// <summary>
    /// Real-time stamp of the last slide update, so the slide still advances while Time.timeScale
    /// is 0.
    /// </summary>
    private float lastTransTimeCheck = 0f;

	// Use this for initialization
	public void Start () {
        base.Start();

		controls = new List<LabelIcon>();

		// A mouse-and-keyboard player starts on the last icon, index 3, and anyone else starts on
		// index 1.
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOUSE_KEYBOARD)
		{
			curControls = 3;
		}

		title = Label.CreateLabel(Consts.controls[SettingsHandler.LANGUAGE], Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.075f), 3f, this);

        title.ChangeAlpha(0f);

        // Each icon is placed from its index with the carousel formula, so only the icon at
        // curControls lands at screen centre.
        controls.Add(LabelIcon.CreateLabel(LabelIcon.LabelIconType.CONTROL_SCHEMES_A, new Vector2(0.5f + 0.7f*(0 - curControls), 0.5f), new Vector2(19,19), this));
        controls.Add(LabelIcon.CreateLabel(LabelIcon.LabelIconType.CONTROL_SCHEMES_B, new Vector2(0.5f + 0.7f*(1 - curControls), 0.5f), new Vector2(19,19), this));
        controls.Add(LabelIcon.CreateLabel(LabelIcon.LabelIconType.CONTROL_SCHEMES_C, new Vector2(0.5f + 0.7f*(2 - curControls), 0.5f), new Vector2(19,19), this));
        controls.Add(LabelIcon.CreateLabel(LabelIcon.LabelIconType.CONTROL_SCHEMES_D, new Vector2(0.5f + 0.7f*(3 - curControls), 0.5f), new Vector2(19,19), this));

        selectButton = LabelButton.CreateButton(Consts.activate[SettingsHandler.LANGUAGE], LabelButton.ButtonType.CS_SELECT_BUTTON, new Vector3(0.5f, 0.8f), 1.5f, Select, 0, string.Empty, this);

        selectButton.Activate();

        curIndex = 0;

		// The arrows are created off-screen at x -0.1 and 1.1, and the entry tween in Update
		// brings them in to 0.1 and 0.9.
		L1 = LabelButton.CreateButton(string.Empty, LabelButton.ButtonType.L1_BUTTON, new Vector2(-0.1f, 0.945f), 1.5f, Prev, 1, "prevPage", this);
		R1 = LabelButton.CreateButton(string.Empty, LabelButton.ButtonType.R1_BUTTON, new Vector2(1.1f, 0.945f), 1.5f, Next, 2, "nextPage", this);

        // Game time is paused here, which is why every slide timer in this screen reads
        // Time.realtimeSinceStartup.
        if(GameHandler.instance != null)
        {
            Time.timeScale = 0f;
            GameHandler.instance.inGame = false;
        }
	}
	
	// Update is called once per frame
	public void Update () {
        base.Update();
		
		if(isExiting)
		{
			// The title fades out over the first 0.3 of the exit. At transPos 0.1 the alpha is
			// (0.3 - 0.1) * 3 = 0.6.
			if(transPos < 0.3f)
			{
				title.ChangeAlpha((0.3f - transPos) * 3f);
			}
			else
			{
				title.ChangeAlpha(0f);
			}

			selectButton.gameObject.SetActiveRecursively(false); 
            
           	for(int i = 0; i < controls.Count; i++)
           	{
            	controls[i].x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f + 0.7f*(i - curControls), 0), controls[i].origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f + 0.7f*(i - controls.Count-1), 0), controls[i].origPos.z).x, transPos);
			}

			// An arrow is tweened only while it is shown: L1 unless on the first icon, R1 unless
			// on the last. The 1.5 factor makes it finish by transPos of about 0.67.
			if(curControls != 0)
				L1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.1f, 0), L1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(-0.1f, 0), L1.origPos.z).x, Mathf.Min(transPos*1.5f, 1));
			if(curControls != controls.Count - 1)
				R1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.9f, 0), R1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(1.1f, 0), R1.origPos.z).x, Mathf.Min(transPos*1.5f, 1));
		}
		
		if(isEntering)
		{
			// The title fades in only after 0.6. At 0.8 the alpha is 0.6, and it reaches the cap
			// of 1 near 0.93.
			if(transPos > 0.6f)
			{
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 3f, 1f));
			}
			else
			{
				title.ChangeAlpha(0f);
			}
			
			selectButton.y = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0.8f), selectButton.origPos.z).y, MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0.875f), selectButton.origPos.z).y, transPos);

			if(curControls != 0)
				L1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(-0.1f, 0), L1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.1f, 0), L1.origPos.z).x, Mathf.Min(transPos*1.5f, 1));
			if(curControls != controls.Count - 1)
				R1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(1.1f, 0), R1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.9f, 0), R1.origPos.z).x, Mathf.Min(transPos*1.5f, 1));
		}
		
		if(!isEntering && !isExiting && !inTrans)
		{
			// Input is read only when no menu transition or slide is running, and only if
			// moveDetected is false or more than 2 s of real time have passed since
			// moveConnectedTime.
			if(Time.realtimeSinceStartup - moveConnectedTime > 2f || !moveDetected)
			{
                // Stick and d-pad axes are reduced to -1, 0 or 1 past a 0.5 dead zone. Holding a
                // direction calls Next or Prev every frame, but their inTrans guard allows only
                // one step per slide, so one icon per second.
                float horiz = Mathf.Abs(Input.GetAxis("LeftAnalogX")) > 0.5f ? Mathf.Sign(Input.GetAxis("LeftAnalogX")) : 0;
                float dHor = Mathf.Abs(Input.GetAxis("dHor")) > 0.5f ? Mathf.Sign(Input.GetAxis("dHor")) : 0;
				if(Input.GetKeyDown(KeyCode.Joystick1Button5) || Input.GetKeyDown(KeyCode.Joystick8Button1) || horiz > 0 || dHor > 0)
						Next();
					
				if(Input.GetKeyDown(KeyCode.Joystick1Button4) || Input.GetKeyDown(KeyCode.Joystick8Button0) || horiz < 0 || dHor < 0)
						Prev();
				
				// Mouse button 0 is read on its press, so a click over L1 or R1 goes to the page
				// change and only elsewhere presses Select.
				if(Input.GetKeyDown(KeyCode.Joystick8Button5) || Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
				{
					if(L1.mouseOver)
						Prev();
					else if (R1.mouseOver)
						Next();
					else
						selectButton.Press();
				}
					
				// Back is taken only when a caller has set onBack; otherwise the back input is
				// ignored here.
				if(onBack != null && InputHandler.instance.menuBack.onUp)
					GoBack();
			}
		}

		if(inTrans)
		{
			// Advances by the real time elapsed since the last frame, because game time may be
			// paused.
			transTime += Time.realtimeSinceStartup - lastTransTimeCheck;
            lastTransTimeCheck = Time.realtimeSinceStartup;

			schemeTransPos = transTime / transDuration;

			// Clamps to exactly 1 on the last frame so the icons and buttons settle on their final
			// positions. The tweens below still run on this frame.
			if(transTime >= transDuration)
			{
				schemeTransPos = 1f;
				inTrans = false;
			}
			// TWEEN
				for(int i = 0; i < controls.Count; i++)
				 
				{
					// Each icon tweens from its slot in the lastScheme layout to its slot in the
					// curControls layout. For example, going from 1 to 2, icon 2 moves from x 1.2
					// to 0.5.
					controls[i].x = Tween.easeInOutBack(
						MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f + 0.7f*(i - lastScheme), 0), controls[i].origPos.z).x,
						MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f + 0.7f*(i - curControls), 0), controls[i].origPos.z).x,
						MenuScreen.TransDelay(schemeTransPos, 0.25f, 1.5f));
				}

				// In the first half the select button drops from 0.875 to 0.8 and the arrows shown
				// for lastScheme slide out. In the second half the button comes back and the
				// arrows valid for curControls slide in.
				if(schemeTransPos < 0.5)
				{
					selectButton.y = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0.875f), selectButton.origPos.z).y, MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0.8f), selectButton.origPos.z).y, schemeTransPos * 2);
					if(lastScheme != 0)
						L1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.1f, 0), L1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(-0.1f, 0), L1.origPos.z).x, Mathf.Min(schemeTransPos * 2, 1));
					if(lastScheme != controls.Count - 1)
						R1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.9f, 0), R1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(1.1f, 0), R1.origPos.z).x, Mathf.Min(schemeTransPos * 2, 1));
				}
				else
				{
					selectButton.y = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0.8f), selectButton.origPos.z).y, MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0.87f), selectButton.origPos.z).y, (schemeTransPos - 0.5f) * 2);
					if(curControls != 0)
						L1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(-0.1f, 0), L1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.1f, 0), L1.origPos.z).x, Mathf.Min((schemeTransPos - 0.5f) * 2, 1));
					if(curControls != controls.Count - 1)
						R1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(1.1f, 0), R1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(0.9f, 0), R1.origPos.z).x, Mathf.Min((schemeTransPos - 0.5f) * 2, 1));
				}


				// The select button is hidden for the middle half of the slide and shown again
				// outside it, which also restores it when the slide ends at 1.
				if(schemeTransPos > 0.25f && schemeTransPos < 0.75f)
				{
					selectButton.gameObject.SetActiveRecursively(false);
				}
				else
				{
					selectButton.gameObject.SetActiveRecursively(true);
				}
		}
	}

	/// <summary>
	/// Left empty, because this screen reads its own input in Update.
	/// </summary>
	public override void HandleButtonPresses ()
	{

	}

	/// <summary>
	/// Does nothing on the last icon or while a slide runs. Otherwise it records the start index,
	/// moves one step right and starts a fresh one-second slide timed from now.
	/// </summary>
	public void Next()
	{
		if(curControls == controls.Count - 1 || inTrans)
			return;
		
		inTrans = true;
		transTime = 0;
		schemeTransPos = 0;

        lastTransTimeCheck = Time.realtimeSinceStartup;

		lastScheme = curControls;
		curControls++;
	}
	
	/// <summary>
	/// Mirror of Next. It is blocked on index 0 or during a slide, and otherwise steps one icon
	/// left.
	/// </summary>
	public void Prev()
	{
		if(curControls == 0 || inTrans)
			return;
		
		inTrans = true;
		transTime = 0;
		schemeTransPos = 0;

        lastTransTimeCheck = Time.realtimeSinceStartup;

		lastScheme = curControls;
		curControls--;
	}

	/// <summary>
	/// Ignored mid-slide. The index string is parsed as the enum, so index n becomes the
	/// ControlScheme whose value is n.
	/// </summary>
	public void Select()
	{
		if(inTrans)
			return;
		
		SettingsHandler.controlScheme = (SettingsHandler.ControlScheme) System.Enum.Parse(typeof(SettingsHandler.ControlScheme), curControls.ToString());

		// The shared back button is rendered only for the joypad and mouse-and-keyboard schemes.
		MenuHandler.backButton.renderer.enabled = SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD || 
										 		  SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOUSE_KEYBOARD;

		Exit();
	}

	protected override void ExitScreen()
	{
		// When no follow-up screen was requested and the chosen scheme is neither Move variant,
		// the press-start screen opens next.
		if(screenToOpen == null && SettingsHandler.controlScheme != SettingsHandler.ControlScheme.FTUE_MOVE && SettingsHandler.controlScheme != SettingsHandler.ControlScheme.MOVE)
            PressStartScreen.Create();

		base.ExitScreen();
	}

    /// <summary>
    /// After the base handling, this opens the screen a caller registered in onBack and then clears
    /// it, so that callback is used once.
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

	/// <summary>
	/// Adds the screen as a component on the menu handler's object, after which Unity runs its
	/// Start and Update. Entry and exit each take 1 s.
	/// </summary>
	public new static void Create()
	{
		ControlSchemesScreen cs = MenuHandler.instance.gameObject.AddComponent<ControlSchemesScreen>();
        cs.transOnTime = 1f;
        cs.transOffTime = 1f;
		cs.menuName = MenuSound.MenuName.CONTROLLER_SELECT;
	}
}
