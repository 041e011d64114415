/*
 * Creates menu icons without text, built on Label. The first CreateLabel overload instantiates a
 * named prefab chosen by LabelIconType. The other two use the shared CustomLabel prefab and give
 * it a texture or a flat colour plus a render queue. Each places the icon from a screen position
 * with separate x and y scale, parents it under MenuHandler.instance and registers it with the
 * MenuScreen. ChangeAlpha is overridden so that Label's fade works through the material, even when
 * the icon has no ChangeText.
 */
using UnityEngine;

public class LabelIcon : Label {

	public enum LabelIconType {

		HUD_BAR, // bar at the top of the HUD
		STAR, // single star
		CONTROL_SCHEMES_A, // control scheme A
		CONTROL_SCHEMES_B, // control scheme B
		CONTROL_SCHEMES_C, // control scheme C
		CONTROL_SCHEMES_D, // control scheme D
		CONTROL_SELECT_JOYPAD, // icon for selecting joypad controls
		CONTROL_SELECT_MOVE_PLUS,  // icon for selecting move plus controls
		CONTROL_SELECT_MOVE,  // icon for selecting move controls
		CONNECT_MOVE,
		FREEZE_NORMAL,  // normal (diving game) freeze indicator
		FREEZE_MOVE, // move freeze indicator
		BALLOON,
		MOVE_SCREENS, // move configuration screens
		DRAW_HINT_OFF_BG, // background for turning draw hints off (square)
		ACHIEVEMENT_INFO // info button for achievements
	}

	/// <summary>
	/// None of the CreateLabel overloads assigns this, so it keeps whatever value the prefab holds.
	/// </summary>
	public LabelIcon.LabelIconType		labelIconType;


	/// <summary>
	/// Sets no caption, unlike Label.CreateLabel. Types that get no name in the switch keep Unity's
	/// default clone name.
	/// </summary>
	public static LabelIcon CreateLabel (LabelIcon.LabelIconType _type, Vector3 _pos, Vector2 _scale, MenuScreen _screen) {

		
		LabelIcon returnValue = null;
		switch (_type) {
		case LabelIconType.HUD_BAR:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("HUD/HudBar")))).GetComponent<LabelIcon>();
			returnValue.name = "_LABELICON_HudBar";
			break;
		case LabelIconType.STAR:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("Star")))).GetComponent<LabelIcon>();
			returnValue.name = "_LABELICON_Star";
			// Needs the star prefab to have at least two materials. Clearing the second one makes
			// it fully transparent and leaves the first visible.
			returnValue.renderer.materials[1].color = Color.clear;
			break;
		case LabelIconType.CONTROL_SCHEMES_A:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("ControlScheme/ControlSchemeA")))).GetComponent<LabelIcon>();
			break;
		case LabelIconType.CONTROL_SCHEMES_B:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("ControlScheme/ControlSchemeB")))).GetComponent<LabelIcon>();
			break;
		case LabelIconType.CONTROL_SCHEMES_C:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("ControlScheme/ControlSchemeC")))).GetComponent<LabelIcon>();
			break;
		case LabelIconType.CONTROL_SCHEMES_D:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("ControlScheme/ControlSchemeD")))).GetComponent<LabelIcon>();
			break;
		
		case LabelIconType.CONTROL_SELECT_JOYPAD:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("ControlScheme/ControlSelect_Joypad")))).GetComponent<LabelIcon>();
			break;
		case LabelIconType.CONTROL_SELECT_MOVE_PLUS:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("ControlScheme/ControlSelect_Move_Plus")))).GetComponent<LabelIcon>();
			break;
		case LabelIconType.CONTROL_SELECT_MOVE:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("ControlScheme/ControlSelect_Move")))).GetComponent<LabelIcon>();
			break;

		case LabelIconType.CONNECT_MOVE:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("ControlScheme/Connect_Move")))).GetComponent<LabelIcon>();
			break;

		case LabelIconType.FREEZE_NORMAL:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("HUD/FreezeNormal")))).GetComponent<LabelIcon>();
			break;
		case LabelIconType.FREEZE_MOVE:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("HUD/FreezeMove")))).GetComponent<LabelIcon>();
			break;

		case LabelIconType.BALLOON:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("Balloon")))).GetComponent<LabelIcon>();
			break;

		case LabelIconType.MOVE_SCREENS:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("MoveConfig/MoveConfigScreens")))).GetComponent<LabelIcon>();
			returnValue.name = "_LABELICON_MoveConfigScreens";
			break;
		case LabelIconType.DRAW_HINT_OFF_BG:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("DrawHintsOffBG")))).GetComponent<LabelIcon>();
			returnValue.name = "_LABELICON_DrawHintsOffBG";
			break;
		case LabelIconType.ACHIEVEMENT_INFO:
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("AchievementButton")))).GetComponent<LabelIcon>();
			returnValue.name = "_LABELICON_DrawHintsOffBG";
			break;
		// A value outside the enum reaches this point with returnValue null, so the placement
		// below throws a NullReferenceException.
		default:
			break;
		}

		
		returnValue.transform.position = MenuScreen.GetWorldPointFromScreen((Vector2) _pos, 1f, true);
		// x and y scale are independent here, so (2, 0.5) gives an icon twice as wide and half as
		// tall. z stays at 1.
		returnValue.transform.localScale = new Vector3(_scale.x, _scale.y, 1);
		returnValue.origPos = returnValue.transform.position;
		returnValue.transform.parent = MenuHandler.instance.transform;
		
		_screen.AddLabel(returnValue);
		return returnValue;
	}


	/// <summary>
	/// texturePath is a Resources path. Reading renderer.material gives this instance its own copy
	/// of the material, so the queue and texture leave other CustomLabel icons unchanged.
	/// </summary>
	public static LabelIcon CreateLabel (string texturePath, int _layer, Vector3 _pos, Vector2 _scale, MenuScreen _screen) {

		
		LabelIcon returnValue = null;

		returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("CustomLabel")))).GetComponent<LabelIcon>();
		// The layer becomes the render queue, and higher values are drawn later, on top.
		returnValue.renderer.material.renderQueue = _layer;
		returnValue.renderer.material.mainTexture = (Texture2D) Resources.Load(texturePath);
		returnValue.name = "_LABELICON_custom";
		
		returnValue.transform.position = MenuScreen.GetWorldPointFromScreen((Vector2) _pos, 1f, true);
		returnValue.transform.localScale = new Vector3(_scale.x, _scale.y, 1);
		returnValue.origPos = returnValue.transform.position;
		returnValue.transform.parent = MenuHandler.instance.transform;
		
		_screen.AddLabel(returnValue);
		return returnValue;
	}



	/// <summary>
	/// Works like the texture overload, but tints the material with a flat colour instead of
	/// loading a texture.
	/// </summary>
	public static LabelIcon CreateLabel (Color _color, int _layer, Vector3 _pos, Vector2 _scale, MenuScreen _screen) {

		
		LabelIcon returnValue = null;

		returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("CustomLabel")))).GetComponent<LabelIcon>();
		returnValue.renderer.material.renderQueue = _layer;
		returnValue.renderer.material.color = _color;
		returnValue.name = "_LABELICON_custom";
		
		returnValue.transform.position = MenuScreen.GetWorldPointFromScreen((Vector2) _pos, 1f, true);
		returnValue.transform.localScale = new Vector3(_scale.x, _scale.y, 1);
		returnValue.origPos = returnValue.transform.position;
		returnValue.transform.parent = MenuHandler.instance.transform;
		
		_screen.AddLabel(returnValue);
		return returnValue;
	}

	/// <summary>
	/// Keeps the material's RGB and applies the alpha to the material and, when present, the text.
	/// A FadeOut started on an icon therefore fades its material, while Label's own ChangeAlpha
	/// writes to the text only.
	/// </summary>
	public override void ChangeAlpha (float _alpha)
	{
		Color temp = renderer.material.color;
		temp.a = _alpha;
		if (changeText != null){
			changeText.color = temp;
		}
		renderer.material.color = temp;
	}
}
