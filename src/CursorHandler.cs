/*
 * Draws an in-world cursor object that follows the mouse, a joypad stick or a PS3 Move controller,
 * and turns it into an edge arrow when the pointer leaves the visible area. Update computes the
 * shared static screen position, which GetCursorPos hands to other code.
 * FindOutsideScreenCursorPos then tests that position against a 10-pixel margin around the screen
 * width and the letterboxed menu band, and returns a copy clamped 27 pixels inside. Material 0
 * shows the pointer and material 1 the arrow, and the unused one is made clear. ShowCursor creates
 * a handler only when no object named Cursor exists, and HideCursor destroys it.
 */
using UnityEngine;

public class CursorHandler :MonoBehaviour
{
	public Texture2D cursor_tex;
	public Texture2D outsidescreen_tex;
	public bool show;
	public float rot;
	public GameObject Cursor;
	private bool outsideScreen;
	private Vector3 outsidePos;
	private float outsideScreenArrowDist = 27;
	private float outsideScreenBuffer = 10;
	private float moveRotationPositionMod = 12.0f;

	/// <summary>
	/// Static and shared through GetCursorPos; Start puts it back at the screen centre.
	/// </summary>
	static private Vector3 pos = Vector3.zero;
	
	void Start ()
	{
		Screen.showCursor = false;
		show = true;
		pos = new Vector3(Screen.width*.5f,Screen.height*.5f);
	}

	public static Vector3 GetCursorPos()
	{
		return pos;
	}

	void Update ()
	{
		if (!show)
		{
			return;
		}

		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOUSE_KEYBOARD)
		{
			pos = Input.mousePosition;
		}
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD)
		{
			// Axis values are rounded to -1, 0 or 1, so the stick moves the cursor in fixed
			// 10-pixel steps per frame. A positive y axis lowers pos.y.
			pos.x += 10 * Mathf.Round(Input.GetAxis("LeftAnalogX"));
			pos.y -=10 *  Mathf.Round(Input.GetAxis("LeftAnalogY"));
		}				
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE ||
			SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE_NAV)
		{
			pos = Ps3MoveInfo.movePos;
			
			float angleY = 0.0f;
			// Euler angles arrive in the range 0 to 360, and this maps them to a signed tilt.
			// Values below 90 are kept, values above 270 are shifted by -360 (350 becomes -10),
			// and anything in between is left at 0.
			if (Ps3MoveInfo.moveEulerAngleX < 90)
			{
				angleY = Ps3MoveInfo.moveEulerAngleX;
			}
			else
			{
				if (Ps3MoveInfo.moveEulerAngleX > (360-90))
				{
					angleY = Ps3MoveInfo.moveEulerAngleX - 360;
				}
			}
			
			float angleX = 0.0f;			
			if (Ps3MoveInfo.moveEulerAngleY < 90)
			{
				angleX = Ps3MoveInfo.moveEulerAngleY;
			}
			else
			{
				if (Ps3MoveInfo.moveEulerAngleY > (360 - 90))
				{
					angleX = Ps3MoveInfo.moveEulerAngleY - 360;
				}
				
			}
			
			// Each degree of tilt adds 12 pixels. A pitch of 10 moves the cursor 120 pixels up,
			// and a yaw of -10 moves it 120 pixels right.
			pos+=(angleY*Vector3.up+(-angleX*Vector3.right))*moveRotationPositionMod;
		}

		// This must be reset every frame, because FindOutsideScreenCursorPos only ever sets it to
		// true.
		outsideScreen = false;
		outsidePos = FindOutsideScreenCursorPos(ref pos);
		
		if (outsideScreen)
		{
			// The angle of the vector from the clamped edge point to the real position, plus 90
			// degrees, turns the arrow toward where the pointer went.
			float angle = Mathf.Atan2((-outsidePos.y + pos.y)*-1,-outsidePos.x + pos.x) * Mathf.Rad2Deg+90;
			Cursor.transform.rotation = Quaternion.Euler(0.0f,180.0f,angle);
			
			// Screen pixels are passed as fractions, with y flipped so it is measured from the
			// top.
			Cursor.transform.position = MenuScreen.GetWorldPointFromScreenIgnoreLetterBox(new Vector2(outsidePos.x/Screen.width,1.0f-outsidePos.y/Screen.height));
			
			Cursor.renderer.materials[0].color = Color.clear;
			Cursor.renderer.materials[1].color = Color.white;
			Cursor.transform.localScale = 1.5f*Vector3.one;

		}
		else
		{
			Cursor.transform.position = MenuScreen.GetWorldPointFromScreenIgnoreLetterBox(new Vector2(pos.x/Screen.width,1.0f-pos.y/Screen.height))-10.0f*new Vector3(-Cursor.transform.lossyScale.x*0.25f,Cursor.transform.lossyScale.y*0.5f,0);
			Cursor.transform.rotation = Quaternion.Euler(0.0f,180.0f,0.0f);
			Cursor.renderer.materials[1].color = Color.clear;
			Cursor.renderer.materials[0].color = Color.white;
			Cursor.transform.localScale = 2.0f*Vector3.one;
		}
	}
	
	public Vector3 FindOutsideScreenCursorPos(ref Vector3 pos)
	{
		outsidePos.x = pos.x;
		outsidePos.y = pos.y;
		
	 	if( pos.x < -outsideScreenBuffer)
		{
			outsidePos.x = outsideScreenArrowDist;
			outsideScreen = true;
		}
		else if( pos.x > Screen.width+outsideScreenBuffer)
		{
			outsidePos.x = Screen.width-outsideScreenArrowDist;
			outsideScreen = true;
		}
		
		// For example, a 1280-wide screen with aspect 16/9 gives a visible band 720 high. With a
		// screen height of 800 the band starts at 40, so y below 30 or above 770 counts as
		// outside, and the arrow is clamped between 67 and 733.
		float _h = Screen.width/(1.0f*SettingsHandler.menuCamAspect);
		
		float _vPos = (Screen.height - _h)*0.5f;
		if (pos.y < ( _vPos-outsideScreenBuffer))
		{
			outsidePos.y = _vPos + outsideScreenArrowDist;
			outsideScreen = true;
		}
		else if( pos.y > (_vPos+_h+outsideScreenBuffer))
		{
			outsidePos.y = _vPos+_h-outsideScreenArrowDist;
			outsideScreen = true;
		}
		outsidePos.x = Mathf.Clamp(outsidePos.x, outsideScreenArrowDist, Screen.width - outsideScreenArrowDist);
		outsidePos.y = Mathf.Clamp(outsidePos.y, _vPos + outsideScreenArrowDist, _vPos+_h-outsideScreenArrowDist);
		
		return outsidePos;
	}
	
	public static void ShowCursor()
	{
		if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE ||
			SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE_NAV ||
			SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOUSE_KEYBOARD)
		{
			// The lookup is by name, so calling this while a cursor already exists creates
			// nothing.
			GameObject cursorObj = GameObject.Find("Cursor");
			if (cursorObj == null)
			{
				cursorObj = new GameObject("Cursor");
				cursorObj.name = "Cursor";
				CursorHandler cursor = cursorObj.AddComponent<CursorHandler>();
				
				// The visual is a separate object from the handler, which is why HideCursor
				// destroys both.
				cursor.Cursor = (GameObject)Instantiate(Resources.Load("Cursor"));
				cursor.Cursor.transform.localScale = 2.0f * Vector3.one;
			}
		}
	}
	
	
	public static void HideCursor()
	{
		CursorHandler cursor = (CursorHandler)FindObjectOfType(typeof(CursorHandler));
		if (cursor != null)
		{
			Destroy(cursor.Cursor);
			Destroy(cursor.gameObject);
		}
	}
}
