/*
 * Reads keyboard, mouse, joypad and Move-controller input once per frame and turns it into Button
 * states (isDown, onDown, onUp), a movementVector and a screen-space pointer position, penPos.
 * Other code reaches these through the static instance. Update first measures the real-time frame
 * delta, which the ramp limits in HandleMovementInputVector and HandleJoypadPointerPosition depend
 * on. It then runs menu navigation and finally gameplay input for the active control scheme, so
 * gameplay reads made later in the frame overwrite menu reads of the same Button. Each Button
 * remembers which joystick last drove it and timestamps every onDown, which is what lets held menu
 * directions auto-repeat.
 */
using UnityEngine;
using System;

public class InputHandler : MonoBehaviour
{
	private float moveRotationPositionMod = 12;
	/// <summary>
	/// Pixel distance the mouse pointer must travel from its anchor while moveTButton is held
	/// before one menu step fires.
	/// </summary>
	private float moveNavigationThresshold = 120;
	public Button moveTButton = new Button();
	public Button moveButton = new Button();
	bool lastFrameMoveConnectedStatus = false;
	/// <summary>
	/// Anchor for the threshold test; it is set when moveTButton is pressed and moved along an axis
	/// each time a step fires on that axis.
	/// </summary>
	Vector3 lastMoveMenuInputPosition = Vector3.zero;
	/// <summary>
	/// Latch that lets the freeze combo fire only once per hold of both buttons.
	/// </summary>
	bool freezeComboActivated = false;

	// Menu navigation
	public Button menuUp = new Button();
	public Button menuDown = new Button();
	public Button menuRight = new Button();
	public Button menuLeft = new Button();
	public Button menuSelect = new Button();
	public Button menuBack = new Button();
	public Button nextPage = new Button();
	public Button prevPage = new Button();

	/// <summary>
	/// Screen pixels, with the origin at the bottom left as in Input.mousePosition.
	/// </summary>
	public Vector2 penPos = new Vector2();
	public float penControllerSensivity = 1;
	private float lastPointerAxisMagnitude;
	/// <summary>
	/// Magnitude may rise by at most 9 units per second, but it may drop at once.
	/// </summary>
	private float maxPAxisIncrementPerSecond = 9;
	/// <summary>
	/// Per-axis deadzone: x uses 0.45 and y uses 0.40.
	/// </summary>
	private Vector2 movementDeadzone = new Vector2(0.45f, 0.40f);

	public Vector2 movementVector = new Vector2();
	private Vector2 lastMovementAxisMagnitude = new Vector2();
	/// <summary>
	/// Only the x component is used, as a per-second rise limit for horizontal movement.
	/// </summary>
	private Vector3 maxMAxisIncrementPerSecond = new Vector3(10, 10);
	public Vector2 dPadVector = new Vector2();

	public Button jump= new Button();
    public Button grab= new Button();
    public Button delete = new Button();
    public Button draw= new Button();
	public Button freeze = new Button();
	public Button start = new Button();
	public Button eraseAll = new Button();
	
	public static InputHandler instance;
	
	// Use this for initialization
	public void Start ()
	{
		instance = this;
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD)
		{
			// Starts the joypad pointer at the screen centre, so a 1280x720 screen gives (640,
			// 360).
			penPos = Screen.width / 2 * Vector3.right + Screen.height / 2 * Vector3.up;
		}
		// Seeds lastTime so the first dTime in Update is a small value rather than the whole time
		// since startup.
		lastTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Turns a raw stick vector into movementVector. It applies the deadzone remap, then limits how
	/// fast |x| can grow, using lastMovementAxisMagnitude from the previous call.
	/// </summary>
	void HandleMovementInputVector(Vector2 _vec)
	{
		if (Application.isEditor)
		{
			if (_vec.magnitude < 0.25f)
			{
				// In the editor, a weak stick reading is replaced with the keyboard axes.
				_vec = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
			}
		}

		// Normalize it for deadzone usage
		Vector2 _vecAbsT = new Vector2(Mathf.Abs(_vec.x), Mathf.Abs(_vec.y));
		Vector2 _vecSignT = new Vector2(Mathf.Sign(_vec.x), Mathf.Sign(_vec.y));
		
		Vector2 finalMovementVectorT = new Vector2();
		// For x, the full vector magnitude is remapped. For example, (0.8, 0) gives (0.8 - 0.45) /
		// 0.55 = 0.636, with the sign of x.
		finalMovementVectorT.x = Mathf.Clamp01((_vec.magnitude - movementDeadzone.x) / (1 - movementDeadzone.x)) * _vecSignT.x;
		if (_vecAbsT.x <= movementDeadzone.x)
		{
			finalMovementVectorT.x = 0;
		}
		// y is remapped from its own component only, so -1 gives (1 - 0.4) / 0.6 = 1, which
		// becomes -1.
		finalMovementVectorT.y = Mathf.Clamp01((_vecAbsT.y - movementDeadzone.y) / (1 - movementDeadzone.y)) * _vecSignT.y;
			
		// Next limit the speed of the pointer per second
		_vecAbsT = new Vector2(Mathf.Abs(finalMovementVectorT.x), Mathf.Abs(finalMovementVectorT.y));
		_vecAbsT.x = Mathf.Pow(_vecAbsT.x, 1);  // 1 Pow, as original, for sensitivity later adjust the maxAxisIncrementPerSecond
		// At 60 fps dTime is about 0.0167, so |x| can grow by about 0.167 per frame and reaches
		// full speed from rest in about 6 frames.
		if (_vecAbsT.x > lastMovementAxisMagnitude.x + maxMAxisIncrementPerSecond.x * dTime)
		{
			finalMovementVectorT.x = Mathf.Clamp01(lastMovementAxisMagnitude.x + maxMAxisIncrementPerSecond.x * dTime) * _vecSignT.x;
		}
		else
		{
			finalMovementVectorT.x = _vecAbsT.x * _vecSignT.x;
		}
		// Saved for the next call's ramp test.
		lastMovementAxisMagnitude = new Vector2(Mathf.Abs(finalMovementVectorT.x), _vecAbsT.y);
		
		// Finally set the pointer position
		movementVector = finalMovementVectorT;
	}
	
	/// <summary>
	/// Moves penPos from the right stick. It subtracts a 0.07 deadzone, ramps the magnitude, and
	/// shapes it with a 1.4 power curve for finer small moves, so 0.5 becomes about 0.379.
	/// </summary>
	void HandleJoypadPointerPosition(Vector2 pointerAxis) 
	{
		// Normalize it for deadzone usage
		float al = pointerAxis.magnitude - 0.07f;
		if (al > lastPointerAxisMagnitude + maxPAxisIncrementPerSecond * dTime) 
		{
			al = Mathf.Clamp01(lastPointerAxisMagnitude + maxPAxisIncrementPerSecond * dTime);
		}
		// This can be negative, down to -0.07, and the next frame's ramp starts from that value.
		lastPointerAxisMagnitude = al;
		if (al > 0f ) 
		{
			pointerAxis = pointerAxis.normalized * Mathf.Pow(al, 1.4f);
		} 
		else 
		{
			pointerAxis = Vector3.zero;
		}
		
		// Set pointer position based on raw coordinates from joypad
		float pwm = Screen.width / 1280f;
		// pwm scales speed to width relative to 1280 pixels. On a 1920-wide screen, full
		// deflection moves 700 * 1.5 = 1050 px/s, or 600 px/s while drawing or deleting.
		if (delete.isDown || draw.isDown)
		{
			penPos += dTime * 400 * pointerAxis * penControllerSensivity * pwm;
		} 
		else 
		{
			penPos += dTime * 700 * pointerAxis * penControllerSensivity * pwm;
		}
		
		// Keeps the pointer on screen.
		penPos.x = Mathf.Clamp(penPos.x, 0, Screen.width);
		penPos.y = Mathf.Clamp(penPos.y, 0, Screen.height);
	}
	/// <summary>
	/// Reads the DPad_X_n and DPad_Y_n axes of joysticks 1 to 7 and returns the strongest one; on a
	/// tie, the lower index wins. These axis names must exist in Unity's Input Manager.
	/// </summary>
	public Vector2 GetDPadAllJoysticks()
	{
		Vector2 vec = new Vector2(Input.GetAxis("DPad_X_"+1), Input.GetAxis ("DPad_Y_"+1));
		for (int i = 2; i < 8; i++)
		{
			Vector2 vecLoc = new Vector2(Input.GetAxis("DPad_X_"+i), Input.GetAxis ("DPad_Y_"+i));
			if (vecLoc.magnitude > vec.magnitude)
			{
				vec = vecLoc;
			}
		}
		return vec;
	}
	
	public Vector2 GetRightAnalogAllJoysticks()
	{
		Vector2 vec = new Vector2(Input.GetAxis("RightAnalog_X_"+1), Input.GetAxis ("RightAnalog_Y_"+1));
		for (int i = 2; i < 8; i++)
		{
			Vector2 vecLoc = new Vector2(Input.GetAxis("RightAnalog_X_"+i), Input.GetAxis ("RightAnalog_Y_"+i));
			if (vecLoc.magnitude > vec.magnitude)
			{
				vec = vecLoc;
			}
		}
		return vec;
	}
	
	public Vector2 GetLeftAnalogAllJoysticks()
	{
		Vector2 vec = new Vector2(Input.GetAxis("LeftAnalog_X_"+1), Input.GetAxis ("LeftAnalog_Y_"+1));
		for (int i = 2; i < 8; i++)
		{
			Vector2 vecLoc = new Vector2(Input.GetAxis("LeftAnalog_X_"+i), Input.GetAxis ("LeftAnalog_Y_"+i));
			if (vecLoc.magnitude > vec.magnitude)
			{
				vec = vecLoc;
			}
		}
		return vec;
	}
	
	/// <summary>
	/// Returns whichever is strongest of the left stick, the right stick and the d-pad; ties favour
	/// the left stick, then the right stick.
	/// </summary>
	public Vector2 GetDirectionalAllJoysticks()
	{
		Vector2 vec = GetLeftAnalogAllJoysticks();
		Vector2 vec1 = GetRightAnalogAllJoysticks();
		
		if (vec1.magnitude > vec.magnitude)
		{
			vec = vec1;
		}
		
		vec1 = GetDPadAllJoysticks();
		if (vec1.magnitude > vec.magnitude)
		{
			vec = vec1;
		}
		
		return vec;
	}

	/// <summary>
	/// Holding buttons 4 and 5 on joystick 8 together fires freeze.onDown for one frame per hold.
	/// On that frame it also clears draw and jump, which read the same buttons in the Move schemes.
	/// </summary>
	private void HandlerMoveFreezeCombo()
	{
		bool comboFired = false;
		if (Input.GetKey("joystick 8 button 5") && Input.GetKey("joystick 8 button 4") && !freezeComboActivated)
		{
			freezeComboActivated = true;
			comboFired = true;
			draw.onDown = draw.isDown = draw.onUp = false;
			jump.onDown = jump.isDown = jump.onUp = false;
		}
		else if ((!Input.GetKey("joystick 8 button 5") || !Input.GetKey("joystick 8 button 4")))
		{
			freezeComboActivated = false;
		}
		// This is written on every call, so freeze.onDown is true only on the frame the combo
		// fires.
		freeze.onDown = comboFired;
	}
	
	/// <summary>
	/// Builds the menu Buttons: directions from the strongest stick or d-pad, then Move-pointer
	/// swipes, then select, back and page buttons.
	/// </summary>
	public void HandleMenuNavigationInput()
	{
		Vector2 dir = GetDirectionalAllJoysticks();
		float h = dir.x;
		float v = dir.y;
		if (Application.isEditor)
		{
			if (Mathf.Abs(h) < 0.25f)
			{
				h = Input.GetAxis("Horizontal");
			}
			if (Mathf.Abs(v) < 0.25f)
			{
				v = Input.GetAxis("Vertical");
			}
		}
		
		// UpdateBasedOnAxisValue treats a value above 0.5 as pressed, so a negated axis drives the
		// opposite direction.
		menuUp.UpdateBasedOnAxisValue(v);		
		menuDown.UpdateBasedOnAxisValue(-v);	
		menuRight.UpdateBasedOnAxisValue(h);	
		menuLeft.UpdateBasedOnAxisValue(-h);
		
		// Auto-repeat works because setting onDown refreshes lastOnDownTime: a direction held past
		// 0.4 s pulses onDown again, and then every further 0.4 s. The axis update clears it on
		// the frames in between.
		if (menuUp.isDown && Time.realtimeSinceStartup > menuUp.lastOnDownTime + menuNavBtnAutoFireTime)
		{
			menuUp.onDown = true;
		}		
		if (menuDown.isDown && Time.realtimeSinceStartup > menuDown.lastOnDownTime + menuNavBtnAutoFireTime)
		{
			menuDown.onDown = true;
		}		
		if (menuRight.isDown && Time.realtimeSinceStartup > menuRight.lastOnDownTime + menuNavBtnAutoFireTime)
		{
			menuRight.onDown = true;
		}
		if (menuLeft.isDown && Time.realtimeSinceStartup > menuLeft.lastOnDownTime + menuNavBtnAutoFireTime)
		{
			menuLeft.onDown = true;
		}
	
		// Move
		moveTButton.GetInfo("joystick 8 button 4");
		moveButton.GetInfo("joystick 8 button 5");
		
		if (Application.isEditor)
		{
			float jVal = 0;
			if (Input.GetMouseButton(1))
				jVal = 1;
			// In the editor, the right mouse button overwrites the joystick reading, going through
			// the axis path so its edges come from downLastFrame.
			moveTButton.UpdateBasedOnAxisValue(jVal);
		}
		
		Vector3 mPos = Input.mousePosition;
		if (moveTButton.onDown)
		{
			lastMoveMenuInputPosition = mPos;
		}
		if (moveTButton.isDown)
		{
			// With the anchor at x = 500, a pointer at 379 is below 380, so one left step fires
			// and the anchor moves to 379. The axes are tested separately, so a diagonal move can
			// fire two steps.
			if (mPos.x < lastMoveMenuInputPosition.x - moveNavigationThresshold) 
			{
				menuLeft.onDown = true;
				lastMoveMenuInputPosition.x = mPos.x;
			}
			if (mPos.x > lastMoveMenuInputPosition.x + moveNavigationThresshold) 
			{
				menuRight.onDown = true;
				lastMoveMenuInputPosition.x = mPos.x;
			}
			if (mPos.y < lastMoveMenuInputPosition.y - moveNavigationThresshold) 
			{
				menuDown.onDown = true;
				lastMoveMenuInputPosition.y = mPos.y;
			}
			if (mPos.y > lastMoveMenuInputPosition.y + moveNavigationThresshold) 
			{
				menuUp.onDown = true;
				lastMoveMenuInputPosition.y = mPos.y;
			}
		}

		
		menuSelect.GetButtonInfoFromAllControllers(0);
		menuBack.GetButtonInfoFromAllControllers(1);
		// The editor mouse fallback applies only when no joystick touched menuSelect this frame.
		if (Application.isEditor && !menuSelect.isActive)
		{
			menuSelect.isDown = Input.GetMouseButton(0);
			menuSelect.onDown = Input.GetMouseButtonDown(0);
			menuSelect.onUp = Input.GetMouseButtonUp(0);
		}
		// If that is still idle, it falls back to button 5 on joystick 8, then on joystick 7.
		if (PS3ControllerStatus.isMoveConnected && !menuSelect.isActive)
		{
			menuSelect.GetInfo("joystick 8 button 5");
			if (!menuSelect.isActive)
			{
				menuSelect.GetInfo("joystick 7 button 5");
			}
		}
		
		// Page buttons read joystick buttons 4 and 5 first, and only use buttons 2 and 3 when
		// those are idle.
		prevPage.GetButtonInfoFromAllJoypads(4);
		nextPage.GetButtonInfoFromAllJoypads(5);
		
		if (!prevPage.isActive)
		{
			prevPage.GetButtonInfoFromAllControllers(2);
		}
		if (!nextPage.isActive)
		{
			nextPage.GetButtonInfoFromAllControllers(3);
		}
		
	}
	
	/// <summary>
	/// Fills the gameplay Buttons, movementVector and penPos for one control scheme.
	/// </summary>
	void GetGameplayInput(SettingsHandler.ControlScheme _controlScheme)
	{
		switch (_controlScheme)
		{
			case SettingsHandler.ControlScheme.MOUSE_KEYBOARD:
				jump.GetInfo(KeyCode.W);
				// The second key is read only if the first is idle, because GetInfo overwrites all
				// three flags.
				if (!jump.isActive)
				{
					jump.GetInfo(KeyCode.UpArrow);				
				}
		        grab.GetInfo(KeyCode.E);
                eraseAll.GetInfo(KeyCode.Backspace);
				if (!eraseAll.isActive)
				{
					eraseAll.GetInfo(KeyCode.X);
				}
				if (!grab.isActive)
				{
					grab.GetInfo(KeyCode.LeftShift);				
				}
	            freeze.GetInfo(KeyCode.Space);
				start.GetInfo(KeyCode.Escape);
				// Delete is the right mouse button or Q, with Left Control read only when both are
				// idle.
				delete.isDown = Input.GetMouseButton(1) || Input.GetKey(KeyCode.Q);
				delete.onDown = Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.Q);
				delete.onUp = Input.GetMouseButtonUp(1) || Input.GetKeyUp(KeyCode.Q);
				if (!delete.isActive)
				{
					delete.GetInfo(KeyCode.LeftControl);				
				}
				draw.isDown = Input.GetMouseButton(0);
				draw.onDown = Input.GetMouseButtonDown(0);
				draw.onUp = Input.GetMouseButtonUp(0);
				
				// This overwrites the menuSelect value read earlier in the frame by
				// HandleMenuNavigationInput.
				menuSelect.isDown = Input.GetMouseButton(0);
				menuSelect.onDown = Input.GetMouseButtonDown(0);
				menuSelect.onUp = Input.GetMouseButtonUp(0);
				menuBack.GetInfo(KeyCode.Escape);
				
				penPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				float v = 0;
				// Only S gives a vertical value; it becomes -1 after the deadzone, since (1 - 0.4)
				// / 0.6 = 1.
				if (Input.GetKey(KeyCode.S))
				{
					v = -1;
				}
				Vector2 vec = new Vector2(Input.GetAxis("Horizontal"), v);
				HandleMovementInputVector(vec);
				
			break;
			
			case SettingsHandler.ControlScheme.JOYPAD:

				delete.GetButtonInfoFromAllControllers(4);
				draw.GetButtonInfoFromAllControllers(5);
				freeze.GetButtonInfoFromAllControllers(2);
				eraseAll.GetButtonInfoFromAllControllers(3);
				jump.GetButtonInfoFromAllControllers(0);
				grab.GetButtonInfoFromAllControllers(1);
				
				// Handle obtaining the correct movementVector based on controller state
				// First check the analog stick,
				// Then check the d-pad
				Vector2 directionalJoystickVec = new Vector2();
				directionalJoystickVec = GetLeftAnalogAllJoysticks();
				// The left stick is used unless it reads below 0.25; then the d-pad is used.
				if (directionalJoystickVec.magnitude < 0.25f)
				{
					directionalJoystickVec = GetDPadAllJoysticks();
				}
				
				HandleMovementInputVector(directionalJoystickVec);
				Vector2 pointerAxis = GetRightAnalogAllJoysticks();
				HandleJoypadPointerPosition(pointerAxis);
			break;
			
			case SettingsHandler.ControlScheme.MOVE_AND_OTHER:
				delete.GetInfo("joystick 8 button 4");
				draw.GetInfo("joystick 8 button 5");
                jump.GetButtonInfoFromAllControllers(0);
                grab.GetButtonInfoFromAllControllers(1);
				
				HandlerMoveFreezeCombo();
				
				directionalJoystickVec = GetDirectionalAllJoysticks();
				HandleMovementInputVector(directionalJoystickVec);
				// The position is taken as it is, without the screen clamp used for joypads.
				penPos = Ps3MoveInfo.movePos;
				
			break;

			case SettingsHandler.ControlScheme.MOVE:
				delete.GetInfo("joystick 8 button 2");
				draw.GetInfo("joystick 8 button 5");
                jump.GetInfo("joystick 8 button 4");
				if (!jump.isActive)
				{
					jump.GetButtonInfoFromAllJoypads(0);
				}
				
				grab.GetInfo("joystick 8 button 3");
				if (!grab.isActive)
				{
					grab.GetButtonInfoFromAllJoypads(1);
				}
				
				HandlerMoveFreezeCombo();
				
				// Buttons 0 and 1 on joystick 8 give x = -1 or +1; button 0 wins if both are held.
				// Joysticks are used when neither is held.
				directionalJoystickVec = new Vector2((Input.GetKey("joystick 8 button 0") ? -1 : (Input.GetKey("joystick 8 button 1") ? 1 : 0)), 0);
				if (directionalJoystickVec.magnitude < 0.25f)
				{
					directionalJoystickVec = GetDirectionalAllJoysticks();
				}
				
				HandleMovementInputVector(directionalJoystickVec);
				penPos = Ps3MoveInfo.movePos;
			break;
				
		}
	}
	
	float menuNavBtnAutoFireTime = 0.4f;
	float lastTime;
	/// <summary>
	/// Built from realtimeSinceStartup, so Time.timeScale does not change it.
	/// </summary>
	float dTime;
	
	// Update is called once per frame
	public void Update ()
	{
		dTime = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		
		HandleMenuNavigationInput();
		start.GetButtonInfoFromAllControllers(7);
				
		//default use the joysticks as controllers if available for gameplay 
		if (!PS3ControllerStatus.isMoveConnectedAndCalibrated || !PS3ControllerStatus.isEyeConnected) // if move is disconnected
		{
			if(SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE || 
				SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE_AND_OTHER) // but the control scheme is"move"
			{
				GetGameplayInput(SettingsHandler.ControlScheme.JOYPAD); //then change it to joypad control
			}
			else // otherwise respect the control scheme withn just the move disconnected
			{
				GetGameplayInput(SettingsHandler.controlScheme);
			}
		}
		else // otherwise select the control scheme selected
		{
			GetGameplayInput(SettingsHandler.controlScheme);
		}
	}
}

/// <summary>
/// Per-frame state of one input: held, pressed this frame and released this frame. It also holds
/// the time of the last onDown and the joystick that last drove it.
/// </summary>
public class Button
{
	public bool downLastFrame;
	
	public bool onUp;
	private bool _onDown;
	/// <summary>
	/// Any true assignment stamps the current real time, including assignments made directly by
	/// menu auto-repeat.
	/// </summary>
	public bool onDown 
	{
		get
		{ 
			return _onDown;
		}
		set
		{
			_onDown = value;
			if (_onDown)
			{
				_lastOnDownTime = Time.realtimeSinceStartup;
			}
		}
	}
	
	/// <summary>
	/// The value is -1 until the first press.
	/// </summary>
	private float _lastOnDownTime = -1;
	public float lastOnDownTime
	{
		get
		{
			return _lastOnDownTime;
		}
	}
	
	public bool isDown;
	
	public bool isActive
	{
		get
		{
			return onUp || onDown || isDown;	
		}
	}
	
	/// <summary>
	/// Joystick number (1 to 4) that last showed activity, or -1 if there is none.
	/// </summary>
	int currentActiveJoypad = -1;
	public void GetInfo(KeyCode property)
	{
		isDown = Input.GetKey(property);
		onDown = Input.GetKeyDown(property);
		onUp = Input.GetKeyUp(property);
	}
	
	public void GetInfo(string property)
	{
		isDown = Input.GetKey(property);
		onDown = Input.GetKeyDown(property);
		onUp = Input.GetKeyUp(property);
	}
	
	/// <summary>
	/// Re-reads the remembered joystick first and forgets it if idle. It then scans joysticks 1 to
	/// 4 and stops at the first active one, so the lowest active joystick wins. If none is active,
	/// the flags end as joystick 4's idle state.
	/// </summary>
	public void GetButtonInfoFromAllControllers(int buttonIndex)
	{
		String controllerToLook = "";
		if (currentActiveJoypad != -1)
		{
			controllerToLook = "joystick " + currentActiveJoypad + " button " + buttonIndex;
			GetInfo(controllerToLook);
			if (!isActive)
			{
				currentActiveJoypad = -1; // Its snot id anymore.
			}
		}
		for (int i = 1; i < 12; i++)
		{
			if (i > 4) // For now we'll check for 4 max, but theres maximum of 12
				break;
			controllerToLook = "joystick " + i + " button " + buttonIndex;
			GetInfo(controllerToLook);
			if (isActive)
			{
				currentActiveJoypad = i;
				break;
			}
		}
	}
	
	public void GetButtonInfoFromAllJoypads(int buttonIndex)
	{
		String controllerToLook = "";
		if (currentActiveJoypad != -1)
		{
			controllerToLook = "joystick " + currentActiveJoypad + " button " + buttonIndex;
			GetInfo(controllerToLook);
			if (!isActive)
			{
				currentActiveJoypad = -1; // Its snot id anymore.
			}
		}
		for (int i = 1; i < 8; i++)
		{
			if (i > 4) // For now we'll check for 4 max, but there is sometimes more joypads.
				break;
			controllerToLook = "joystick " + i + " button " + buttonIndex;
			GetInfo(controllerToLook);
			if (isActive)
			{
				currentActiveJoypad = i;
				break;
			}
		}
	}

	/// <summary>
	/// Edge detection for analog values. For inputs 0.3, 0.7, 0.8 and 0.2, onDown fires on the
	/// second frame, isDown holds on frames two and three, and onUp fires on the fourth.
	/// downLastFrame is updated only here.
	/// </summary>
	public void UpdateBasedOnAxisValue(float v) 
	{

		if (v > 0.5f) {
			isDown = true;
		} else {
			isDown = false;
		}
		
		if (isDown == true  &&  downLastFrame == false) {
			onDown = true;
		} else {
			onDown = false;
		}
		
		if (downLastFrame == true  &&  isDown == false) {
			onUp = true;
		} else {
			onUp = false;
		}
		
		downLastFrame = isDown;

		
		
	}
	
	/// <summary>
	/// Because it is declared with new, this hides object.ToString: only calls through a
	/// Button-typed reference return this text.
	/// </summary>
	public new string ToString()
	{
		return "isDown " + isDown + " onDown " + onDown + " onUp " + onUp;
	}
}
