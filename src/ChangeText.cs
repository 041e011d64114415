/*
 * Shows a localized hint or Inspector text on the attached TextMesh and keeps its color applied.
 * Awake resolves the hint into a string and applies the color and render queue. If no string
 * resulted, it keeps the mesh's own text, then wraps the text to charsPerLine. Update pushes text
 * and color back to the mesh every frame. Color changes also pass their alpha to child drop
 * shadows that carry CopyTextFromParent.
 */
using UnityEngine;

public class ChangeText : MonoBehaviour {

	private TextMesh tm;
	
	[HideInInspector]
	public Material mat;

	/// <summary>
	/// The text.
	private string _text;
	/// <summary>
	/// The setter fetches the TextMesh itself rather than relying on tm, so assigning text works
	/// even before Awake has run.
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
	/// Only the alpha reaches shadow children; their own RGB, black from CopyTextFromParent, is
	/// kept so they still read as shadows.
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
	
	public enum Hints
	{
		no_hint,
		hintdrawMove,
		hintDrawJoypad,
		hintErase_ABCD_One,
		hintErase_ABCD_All,
		hintSeeSawPhysics,
		hintPushPull_ABCD,
		hintPause_ABCD,
		hintKill,
		hintInk,
		hintHooks,
		loading,
		hintDrawMouse
	}
	public Hints hint;

	private void Awake () 
	{
		// no_hint has no case, so text stays null and the fallback below takes the mesh's authored
		// text.
		switch(hint)
		{
			case Hints.hintdrawMove: text = Consts.hintDrawJoypad[SettingsHandler.LANGUAGE];break;
			case Hints.hintDrawJoypad: text = Consts.hintDrawJoypad[SettingsHandler.LANGUAGE];break;
			case Hints.hintErase_ABCD_One: text = Consts.hintErase_ABCD_One[SettingsHandler.LANGUAGE];break;
			case Hints.hintErase_ABCD_All: text = Consts.hintErase_ABCD_All[SettingsHandler.LANGUAGE];break;
			case Hints.hintSeeSawPhysics: text = Consts.hintSeeSawPhysics[SettingsHandler.LANGUAGE];break;
			case Hints.hintPushPull_ABCD: text = Consts.hintPushPull_ABCD[SettingsHandler.LANGUAGE];break;
			case Hints.hintPause_ABCD: text = Consts.hintPause_ABCD[SettingsHandler.LANGUAGE];break;
			case Hints.hintKill: text = Consts.hintKill[SettingsHandler.LANGUAGE];break;
			case Hints.hintInk: text = Consts.hintInk[SettingsHandler.LANGUAGE];break;
			case Hints.hintHooks: text = Consts.hintHooks[SettingsHandler.LANGUAGE];break;
			case Hints.loading: text = Consts.loading[SettingsHandler.LANGUAGE]; break;
			case Hints.hintDrawMouse: text = Consts.hintDrawMouse[SettingsHandler.LANGUAGE];break;
		}
		
		tm = (TextMesh)GetComponent(typeof(TextMesh));
		mat = tm.renderer.material;
		if ( setColorFromUnity  )
		{
			color = forceColor;
		}
		// Runs after the optional forceColor assignment, so the material gets the final color.
		mat.SetColor("_Color",color);
		mat.renderQueue = layer;
			
		if (string.IsNullOrEmpty(text))
		{
			text = tm.text;
		}
		
		// autoMultiLine and charsPerLine are declared below Awake but are already initialized when
		// it runs; by default the text is wrapped at 21 characters.
		if (autoMultiLine && !string.IsNullOrEmpty(text))
		{
			text = Tools.MakeMultiline(text,charsPerLine);
		}
	}
	
	public bool autoMultiLine = true;
	public int charsPerLine = 21;
	public bool setColorEveryFrame = true;


	/// <summary>
	/// Rewriting tm.text every frame means any direct edit to the TextMesh is overwritten by the
	/// text property on the next frame.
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
		
		// A shadow child skips this so its black color is not replaced by this component's color.
		if (gameObject.GetComponent<CopyTextFromParent>() == null)
		{
			renderer.material.color = color;
		}
	}
	
	/// <summary>
	/// Relies on mat, which Awake assigns, so calling this before Awake throws.
	/// </summary>
	public void SetLayer(int _layer)
	{
		mat.renderQueue = _layer;
	}
	
}
