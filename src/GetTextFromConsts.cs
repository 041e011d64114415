/*
 * Shows a localized string chosen by constsReference on the attached TextMesh and keeps the
 * TextMesh's color in sync. Awake resolves the enum into a string and applies the color and render
 * queue. If the string is empty, it keeps the mesh's own authored text, then wraps it to
 * charsPerLine. Update reassigns text every frame, and the color too unless this object is a
 * shadow. Color changes also pass their alpha to child shadows that carry CopyTextFromParent.
 */
using UnityEngine;

public class GetTextFromConsts : MonoBehaviour {

	private TextMesh tm;
	
	[HideInInspector]
	public Material mat;

	/// <summary>
	/// The text.
	private string _text;
	/// <summary>
	/// The setter looks the TextMesh up on each call, so it works before Awake assigns tm.
	/// </summary>
	public string text
	{
		get
		{
			return _text;
		}
		set 
		{
			_text = value;
			tm = (TextMesh)GetComponent(typeof(TextMesh));
			tm.text = _text;
		}
	}

	public int layer = 0;
	
	/// <summary>
	/// if you use Unity GUI set this to true.
	public bool setColorFromUnity = false;
	public Color forceColor;
	/// <summary>
	/// The color.
	private Color _color = Color.white;
	/// <summary>
	/// Shadow children keep their RGB and take only this alpha, so fading the main text fades its
	/// shadow with it.
	/// </summary>
	public Color color
	{
		get
		{
			return _color;
		}
		set
		{
			_color = value;
			renderer.material.color = _color;
			
			//if this text mesh has a dropShadow, that child need to get the color change:
			CopyTextFromParent[] ctfp = gameObject.GetComponentsInChildren<CopyTextFromParent>();
			foreach(CopyTextFromParent c in ctfp)
			{
				Material m = c.gameObject.renderer.material;
				m.color = new Color(m.color.r,m.color.g,m.color.b,_color.a);
			}
		}
	}
	
	public enum Text
	{
		no_text,
		controlSchemeFreeze,
		controlSchemePushPull,
		controlSchemeMoveMax,
		controlSchemeJump,
		controlSchemeDraw,
		controlSchemeErase,
		controlSchemeShake,
		controlSchemeRunRight,
		controlSchemeRunLeft,
		controlSchemeMoveMarker,
		controlSchemeEraseAll,
		back,
		select,
		loading,
		toggleFreeze,
		PressMove,
		warningLight,
		warningSphere,
		connectMotion,
		hintDrawingsQuestion,
	}
	/// <summary>
	/// Defaults to no_text, which leaves the mesh's own authored text on screen.
	/// </summary>
	public Text constsReference = Text.no_text;

	private void Awake ()  
	{
		switch(constsReference)
		{
			// The empty string set here makes the IsNullOrEmpty test below true, so the authored
			// TextMesh text is kept.
			case Text.no_text: text = string.Empty; break;
			case Text.controlSchemeFreeze: text = Consts.controlSchemeFreeze[SettingsHandler.LANGUAGE]; break; 
			case Text.controlSchemePushPull: text = Consts.controlSchemePushPull[SettingsHandler.LANGUAGE]; break;
			case Text.controlSchemeMoveMax: text = Consts.controlSchemeMoveMax[SettingsHandler.LANGUAGE]; break;
			case Text.controlSchemeJump: text = Consts.controlSchemeJump[SettingsHandler.LANGUAGE]; break;
			case Text.controlSchemeDraw: text = Consts.controlSchemeDraw[SettingsHandler.LANGUAGE]; break;
			case Text.controlSchemeErase: text = Consts.controlSchemeErase[SettingsHandler.LANGUAGE]; break;
			case Text.controlSchemeShake: text = Consts.controlSchemeShake[SettingsHandler.LANGUAGE]; break;
			case Text.controlSchemeRunRight: text = Consts.controlSchemeRunRight[SettingsHandler.LANGUAGE]; break;
			case Text.controlSchemeRunLeft: text = Consts.controlSchemeRunLeft[SettingsHandler.LANGUAGE]; break;
			case Text.controlSchemeMoveMarker: text = Consts.controlSchemeMoveMarker[SettingsHandler.LANGUAGE]; break;
			case Text.controlSchemeEraseAll: text = Consts.controlSchemeEraseAll[SettingsHandler.LANGUAGE]; break;
			case Text.back: text = Consts.back[SettingsHandler.LANGUAGE];break;
			case Text.select: text = Consts.select[SettingsHandler.LANGUAGE];break;
			case Text.loading: text = Consts.loading[SettingsHandler.LANGUAGE];break;
			case Text.toggleFreeze: text = Consts.toggleFreeze[SettingsHandler.LANGUAGE];break;
			case Text.PressMove: text = Consts.PressMove[SettingsHandler.LANGUAGE];break;
			case Text.warningLight: text = Consts.warningLight[SettingsHandler.LANGUAGE];break;
			case Text.warningSphere: text = Consts.warningSphere[SettingsHandler.LANGUAGE];break;
			case Text.connectMotion: text = Consts.connectMotion[SettingsHandler.LANGUAGE]; break;
			case Text.hintDrawingsQuestion : text = Consts.hintDrawingsQuestion[SettingsHandler.LANGUAGE]; break;
		}
		
		tm = (TextMesh)GetComponent(typeof(TextMesh));
		mat = tm.renderer.material;
		if ( setColorFromUnity  )
		{
			color = forceColor;
		}
		// Applied after forceColor may have replaced the color, so the material receives the final
		// value.
		mat.SetColor("_Color",color);
		mat.renderQueue = layer;
			
		if (string.IsNullOrEmpty(text))
		{
			text = tm.text;
		}
		
		// Wraps only non-empty text, at 21 characters by default; the fields read here are
		// declared below but already initialized when Awake runs.
		if (autoMultiLine && !string.IsNullOrEmpty(text))
		{
			text = Tools.MakeMultiline(text,charsPerLine);
		}
	}
	
	public bool autoMultiLine = true;
	public int charsPerLine = 21;
	public bool setColorEveryFrame = true;


	/// <summary>
	/// Tries to find the TextMesh each frame until one exists, then reasserts text so direct
	/// TextMesh edits do not persist.
	/// </summary>
	private void Update () 
	{
		if (tm == null)
		{
			tm = (TextMesh)GetComponent(typeof(TextMesh));
		}
		if (tm == null)
		{
			return;
		}
		tm.text = text;
		
		// A shadow child skips the color write so it keeps its own black color.
		if (gameObject.GetComponent<CopyTextFromParent>() == null)
		{
			renderer.material.color = color;
		}
	}
	
	/// <summary>
	/// Uses mat from Awake, so it throws if called earlier.
	/// </summary>
	public void SetLayer(int _layer)
	{
		mat.renderQueue = _layer;
	}
	
}
