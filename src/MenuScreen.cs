/*
 * Runs a menu screen's life cycle. Start registers the screen with MenuHandler and begins the
 * enter transition. Each frame, Update either handles pointer, joypad and keyboard input over the
 * registered buttons, or advances the enter or exit progress kept in transPos. Subclasses create
 * their LabelButtons and Labels, which reach the lists through AddButton and AddLabel, and animate
 * them from transPos. Exit or ExitAndOpenScreen starts the exit transition; when it completes,
 * ExitScreen destroys the widgets and this component, then runs the queued screenToOpen callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuScreen : MonoBehaviour {
	
	protected List<LabelButton> buttons = new List<LabelButton>();
	protected List<Label> labels = new List<Label>();
	
	/// <summary>
	/// Progress of the running enter or exit transition: elapsed time divided by its duration. It
	/// can pass 1 on the last frame, so subclasses clamp it before use.
	/// </summary>
	public float transPos;

	public float transOffTime = 1f;
	public float transOnTime = 1f;

	public bool isEntering;

	/// <summary>
	/// -1 means timing has not started; the first Update after any global Transition ends stamps
	/// the real time here.
	/// </summary>
	protected float enterTime = -1f;
	protected float exitTime = -1f;
	
	private Vector3 logoStartPos;
	private Vector3 planetsBtnPos;
	
	public MenuSound.MenuName menuName = MenuSound.MenuName.MAIN;

	public bool isExiting { get; private set; }
	
	protected bool verticalButtons = true;
	protected bool wrapMenuOptions = true;
	
	/// <summary>
	/// Index, by LabelButton.index, of the highlighted button; a negative value means none is
	/// highlighted.
	/// </summary>
	protected int curIndex;
	/// <summary>
	/// Largest button index passed to AddButton; navigation wraps or clamps against it.
	/// </summary>
	protected int highestIndex;
	
	/// <summary>
	/// Consecutive frames in which the pointer was over no button.
	/// </summary>
	private int noHitCount;
	
	public AudioClip backSound;
	
	/// <summary>
	/// Callback run at the end of ExitScreen, such as another screen's Create.
	/// </summary>
	protected System.Action screenToOpen;
	
	public virtual void Start()
	{
		isEntering = true;
		
		if(SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD)
		{	
			curIndex = 0;
		}
		
		MenuHandler.instance.AddScreen(this);
	}
	
	public virtual void Update()
	{	
		if(!isExiting && !isEntering)
		{
			bool hit = false;

			for(int i = 0; i < buttons.Count; ++i)
			{
				// A button bound to a named input looks up a public field of that name on
				// InputHandler by reflection and presses on its onDown; an unknown name is
				// skipped.
				if(buttons[i].activatedBySpecificButton)
				{
					System.Reflection.FieldInfo fi = InputHandler.instance.GetType().GetField(buttons[i].activateButton);
					
					
					if(fi != null)
					{
						Button b = (Button)fi.GetValue(InputHandler.instance);
										
						if(b.onDown)
						{
							buttons[i].Press();
						}
					}
				}
				
				if(buttons[i].clickable)
				{
					if(SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE || SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOUSE || SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOUSE_KEYBOARD)
					{
						Vector3 c = CursorHandler.GetCursorPos();
						// Sets z to the distance from the GUI camera to the button's collider, so
						// ScreenToWorldPoint lands in the collider's plane.
						c.z = buttons[i].collider.bounds.center.z - MenuHandler.guiCam.transform.position.z;
						
						if(buttons[i].collider.bounds.Contains(MenuHandler.guiCam.ScreenToWorldPoint(c)))
						{
							curIndex = buttons[i].index;
							buttons[i].OnCursorOver();

							hit = true;
							
							noHitCount = 0;
						}
						else
						{
							//cursor is outside
							if(buttons[i].mouseOver)
								buttons[i].OnCursorExit();
						}
					}
					
					// On joypad, only the button whose index equals curIndex is highlighted and
					// the rest are cleared; with a negative curIndex nothing changes.
					if(SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD && curIndex > -1)
					{
						if(curIndex == buttons[i].index)
						{
							if(!buttons[i].isActive)
								buttons[i].OnCursorOver();
						}
						else
						{
							if(buttons[i].isActive)
								buttons[i].OnCursorExit();
						}
					}
				}
			}
			
			if(SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE || SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOUSE || SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOUSE_KEYBOARD)
			{
				if(!hit)
				{
					// After 10 frames in a row with the pointer off every button, curIndex becomes
					// -10 so no button counts as selected. The next down press then lands on 0,
					// and an up press wraps or clamps.
					++noHitCount;
					
					if(noHitCount == 10)
					{
						//we have exited the buttons for joypad/keyboard
						//hide cursor
						curIndex = -10;
						noHitCount = 0;
					}
				}
			}
			
			HandleButtonInput();
			
			HandleButtonPresses();
		}
		
		if(isExiting)
		{
			// While a global Transition plays, the timer does not start and the rest of Update is
			// skipped.
			if(Transition.GetInstance().IsInTransition())
				return;
			
			if(exitTime == -1)
				exitTime = Time.realtimeSinceStartup;
			
			// A zero exit time leaves at once.
			if(transOffTime == 0)
			{
				transPos = 1;
				isExiting = false;
				ExitScreen();
			}
			else
			{
				// Example: transOffTime 1 and 0.4 s since exitTime gives transPos 0.4; at 1 or
				// more the screen tears down.
				transPos = (Time.realtimeSinceStartup - exitTime)/transOffTime;
				
				if(transPos >= 1)
				{
					isExiting = false;
					ExitScreen();
				}
			}
		}
		
		if(isEntering)
		{
			if(Transition.GetInstance().IsInTransition())
				return;
			
			if(enterTime == -1)
				enterTime = Time.realtimeSinceStartup;

			if(transOnTime == 0)
			{
				transPos = 1;
				isEntering = false;

				OnEntered();
			}
			else
			{
				transPos = (Time.realtimeSinceStartup - enterTime)/transOnTime;
				
				if(transPos >= 1)
				{
					isEntering = false;					
					OnEntered();
				}
			}
		}
	}

	public virtual void OnEntered()
	{
	}

	public virtual void GoBack()
	{
	}

	public virtual void HandleButtonPresses()
	{
		// Select presses whichever button GetButtonWithIndex finds; nothing happens if it returns
		// -1.
		if(InputHandler.instance.menuSelect.onDown)
		{
			int i = GetButtonWithIndex(curIndex);
			
			if(i > -1)
				buttons[i].Press();
		}
		
		if(InputHandler.instance.menuBack.onDown)
		{
			if(!SaveHandler.Instance.mute)
			{
				audio.PlayOneShot(backSound);
			}
			GoBack();
		}
	}
	
	public virtual void HandleButtonInput()
	{
		if(verticalButtons && InputHandler.instance.menuUp.onDown ||
			!verticalButtons && InputHandler.instance.menuLeft.onDown)
		{
			// Moves only when the current index names a real button; if none is highlighted, the
			// first press just wraps to the last button or clamps to the first.
			int i = GetButtonWithIndex(curIndex);
			
			if(i != -1)
				--curIndex;
			
			if(curIndex < 0)
			{
				if(wrapMenuOptions)
					curIndex = highestIndex;
				else
					curIndex = 0;
			}
		}
		else if(verticalButtons && InputHandler.instance.menuDown.onDown ||
			!verticalButtons && InputHandler.instance.menuRight.onDown)
		{
			int i = GetButtonWithIndex(curIndex);
			
			if(i != -1)
				++curIndex;
			
			// With none highlighted (a negative index), the first press goes to the first button.
			if(curIndex < 0)
				curIndex = 0;
			
			if(curIndex > highestIndex)
			{
				if(wrapMenuOptions)
					curIndex -= highestIndex + 1;
				else
					--curIndex;
			}
			
		}
	}
	
	public int GetButtonWithIndex(int _index)
	{
		for(int i = 0; i < buttons.Count; ++i)
		{
			if(buttons[i].index == curIndex)
				return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Unregisters at once, but the widgets stay until Update finishes the exit transition.
	/// </summary>
	public void Exit()
	{
		isExiting = true;
		MenuHandler.instance.RemoveScreen(this);
	}
	
	protected virtual void ExitScreen()
	{
		for(int i = 0; i < buttons.Count; ++i)
		{
			if(buttons[i] != null)
				Destroy(buttons[i].gameObject);
		}
		
		for(int i = 0; i < labels.Count; ++i)
		{
			if(labels[i] != null)
				Destroy(labels[i].gameObject);
		}
		
		// Unity defers Destroy to the end of the frame, so the callback below still runs.
		Destroy(this);
		
		if(screenToOpen != null)
			screenToOpen();
	}

	protected void ExitAndOpenScreen(System.Action screenToOpen)
	{
		MenuHandler.instance.HideBackButton();

		Exit();

		// Assigning after Exit still works because ExitScreen reads this only when the exit
		// transition ends in a later Update.
		this.screenToOpen = screenToOpen;
	}
	
	public void AddButton(LabelButton _lb)
	{
		buttons.Add(_lb);
		
		highestIndex = Mathf.Max(_lb.index, highestIndex);
	}
	
	public void AddLabel(Label _l)
	{
		labels.Add(_l);
	}
	
	public static Vector3 GetWorldPointFromScreenIgnoreLetterBox(Vector2 percentage)
	{
		// The y coordinate is flipped so that percentage.y 0 is the top of the screen; depth is
		// fixed at 1.
		return MenuHandler.guiCam.ScreenToWorldPoint(new Vector3(percentage.x*Screen.width, Screen.height - Screen.height*percentage.y, 1));
	}

	public static Vector3 GetWorldPointFromScreen(Vector2 percentage, float depth, bool isGUI = true)
	{
		// Fits an area of menuCamAspect inside the screen and centres it. Example with aspect 16/9
		// on 1920x1200: areaHeight 1080, yTransform 60, areaWidth 1920, xTransform 0, so (0.5,
		// 0.5) maps to pixel (960, 600).
		float areaHeight = Mathf.Min(Screen.width/SettingsHandler.menuCamAspect, Screen.height);
		float yTransform = (Screen.height - areaHeight)*0.5f;

		if(yTransform < 0)
		{
			yTransform = 0;
		}

		float areaWidth = Mathf.Min(Screen.width, Screen.height*SettingsHandler.menuCamAspect);
		float xTransform = (Screen.width - areaWidth)*0.5f;
		
		if(xTransform < 0)
		{
			xTransform = 0;
		}

		if(isGUI)
		{
			return MenuHandler.guiCam.ScreenToWorldPoint(
				new Vector3(percentage.x*areaWidth + xTransform, areaHeight - percentage.y*areaHeight + yTransform, depth));
		}

		// The non-GUI path spans the full screen width and offsets depth by the menu camera's z.
		return MenuHandler.menuCam.ScreenToWorldPoint(
			new Vector3(percentage.x*Screen.width, areaHeight - percentage.y*areaHeight + yTransform, depth - MenuHandler.menuCam.transform.position.z));
	}
	
	/// <summary>
	/// Delays progress by _percentDelay, then scales the rest so it still reaches 1 when _transPos
	/// does at speed 1. Example: transPos 0.6, delay 0.2, speed 1 gives 0.4 × 1/0.8 = 0.5; the
	/// result is clamped to 0..1.
	/// </summary>
	public static float TransDelay(float _transPos, float _percentDelay, float _speed)
	{
		if(_percentDelay == 0)
			return Mathf.Min(_transPos > 0 ? _transPos*_speed : 0, 1);
		
		return Mathf.Min(_transPos - _percentDelay > 0 ? (_transPos - _percentDelay)*(_speed/(1 - _percentDelay)) : 0, 1);
	}
}
