/*
 * Creates and drives menu buttons, built on Label. CreateButton instantiates the prefab for a
 * ButtonType and places and names it. It sets type-specific flags, registers the button with a
 * MenuScreen and calls Init last, which caches components and records origScale. Cursor events
 * drive Activate and DeActivate, which show the highlight child and run ScaleTween inflate or
 * pulsate tweens. Press invokes the methodToCall delegate. Lock, FadeIn, Hide and State change
 * alpha or child objects, and the locked flag blocks hover, activation and pressing.
 */
using UnityEngine;
using System;

public class LabelButton : Label {


	public enum ButtonType 
	{

		BUTTON_ACTIVATED, // activated by other buttons 
		NORMAL_BUTTON, // normal button

		LEVEL_BUTTON, // level selection button
		LEVEL_COMPLETE_BUTTON, // level select and restart buttons from level complete

		CS_SELECT_BUTTON, // select buttons in control scheme selection
		L1_BUTTON,
		R1_BUTTON,

		MOVE_BUTTON, // move button

		WIDE_BUTTON,
		ON_OFF_BUTTON,

		SLIDER_BUTTON,

	}


	public ButtonType	btnType = ButtonType.NORMAL_BUTTON;	// the type of button
	public string		message;							// the message to send
	/// <summary>
	/// Set by CreateButton, and -1 for activated and move buttons. Its parity also picks the
	/// background material.
	/// </summary>
	public int			index = -1;							// index
	public UnityEngine.Object		messageParams = null; 		// any parameters to send
	public GameObject	messageTarget;						// target of the message
	[HideInInspector]
	private bool			fadeIn;								// fading in
	public bool			locked;								// button can't be pressed
	/// <summary>
	/// Multiplies origScale in both the inflate and the pulsate tweens, so 1.2 turns a scale of 0.5
	/// into 0.6.
	/// </summary>
	public float		pulsateSize = 1.2f;					// scale factor when pulsating or inflated
	
	public bool			clickable = true;					// can this button be clicked?
	public bool			chooseable = true;					// can this button be chosen using arrow keys?
	
	private int			count = 0;							// counter
	/// <summary>
	/// Counted in Update calls, not seconds, so a fade-in lasts 30 frames.
	/// </summary>
	private int			COUNT_TO = 30;						// fade in duration
	private ScaleTween	st;									// scale tween component
	/// <summary>
	/// Init copies this to the ScaleTween. CreateButton must set it before Init for it to take
	/// effect, as it does for move buttons.
	/// </summary>
	private float scaleDuration = 0.25f;					// duration for scale tween



	public AudioClip	mouseOverSound;						// audio clip for mouse over
	public AudioClip	mouseClick;

	public bool			mouseOver;							// is the mouse hovering over us?
	public bool			pulsate;							// should we pulsate?
	public bool			inflate;							// should we scale on mouse over?
	public bool			activatedBySpecificButton;			// are we activated by a button? (if so, then we don't scale on hover, only when that button is activated)
	public string 		activateButton = string.Empty;		// the name of the button which activates us
	public Action		methodToCall;						// the method to call
	public bool			isActive;							// are we active?
	public GameObject	highlight;							// reference to highlight object





	#region variables

	private float		_value;

	/// <summary>
	/// Every write goes through ValueModified, so a slider stores the clamped value and moves its
	/// arrow as a side effect.
	/// </summary>
	public float value
	{
		get
		{
			return _value;
		}
		set
		{
			_value = ValueModified(value);
		}
	}

	#endregion variables



	#region Init

	/// <summary>
	/// Records origScale from the current scale, so it must run after the final scale is set.
	/// </summary>
	private void Init()
	{
		// get the references
		changeText = (ChangeText)GetComponent(typeof(ChangeText));
		st = (ScaleTween)GetComponent(typeof(ScaleTween));
		if (st != null){
			st.duration = scaleDuration;
		}

		Component[] children = gameObject.GetComponentsInChildren(typeof(CopyTextFromParent));
		childTextsArr = new CopyTextFromParent[children.Length];
		for ( int i = 0; i < children.Length; ++i ) {
			childTextsArr[i] = (CopyTextFromParent) children[i];
		}

		origScale = this.transform.localScale;

		// hack for making sure we can click slider buttons
		if (btnType == LabelButton.ButtonType.SLIDER_BUTTON){
			// A slider with a highlight child keeps that child hidden until it is activated. A
			// slider without one can't be clicked and loses its action.
			Transform _highlight = this.transform.FindChild("highlight");
			if (_highlight != null){
				highlight = _highlight.gameObject;
				if (highlight != null){
					highlight.active = false;
				}
			}
			else {
				methodToCall = null;
				clickable = false;
			}
		}
	}
	#endregion Init





	// Update is called once per frame
	void Update()
	{
		// if the fadeIn parameter is true, fade ourselves in
		if (fadeIn)
		{
			FadeInExec();
		}
	}



	/// <summary>
	/// Returns early while locked or already hovered, so the sound and Activate run once per entry.
	/// The sound plays only when the AudioSource is idle and the saved setting is not muted.
	/// </summary>
	public void OnCursorOver() {

		if (locked || mouseOver) {
			return;
		}
		
		if (mouseOverSound != null) {
			if (!audio.isPlaying && !mouseOver )
			{
                if (!SaveHandler.Instance.mute)
                {
                    audio.PlayOneShot(mouseOverSound);
                }
			}
		}
		mouseOver = true;

		Activate();
	}

	public void OnCursorExit() {
		mouseOver = false;
		DeActivate();
	}

	/// <summary>
	/// isActive makes repeated calls do nothing. Without a ScaleTween, only the highlight changes.
	/// </summary>
	public void Activate(){

		if (locked){
			return;
		}
	
		if (isActive){
			return;
		}

		isActive = true;

		if (highlight != null){
			highlight.active = true;
		}

		if (st == null){
			return;
		}

		// Recaptures the scale if Init never ran or ran while the scale was zero.
		if (origScale == Vector3.zero){
			origScale = gameObject.transform.localScale;
		}


		if (inflate){
			st.StopTween();
			st.loop = false;
			st.easeBounceOut = false;
			st.duration = 0.1f;
			// The start uses x for every axis. A scale of (0.5, 0.5, 1) starts at (0.5, 0.5, 0.5),
			// and the target origScale × 1.2 is (0.6, 0.6, 1.2).
			st.startScale = gameObject.transform.localScale.x * Vector3.one;
			st.targetScale = origScale * pulsateSize;
			st.StartTween();
		}

		// Starts only when the tween reports complete, so a tween that is still running is not
		// restarted.
		if (st.complete && pulsate)
		{
			st.startScale = origScale;
			st.targetScale = origScale * pulsateSize;
			st.StartTween();
		}
	}



	public void SetText(string _txt){
		changeText.text = _txt;
	}




	public void DeActivate(){

		// Runs even while locked, so leaving a locked button always drops its highlight.
		isActive = false;

		if (highlight != null){
			highlight.active = false;
		}

		
		if (st == null){
			return;
		}
		
		if (pulsate) {
			//get rid of yo tween
			st.StopTween();
		}
		
		// scale back to the regular scale
		if (inflate){
			// stop any pulsating tween
			st.StopTween();
			st.loop = false;
			st.easeBounceOut = false;
			st.startScale = gameObject.transform.localScale.x * Vector3.one;
			st.duration = 0.3f;
			st.targetScale = origScale ;
			st.StartTween();
		}

		// Snaps to the original scale at once. The inflate tween above took its start scale before
		// this line ran.
		transform.localScale = origScale;

	}



	#region FadeIn
	/// <summary>
	/// Writes the eased alpha for count out of COUNT_TO to the text, or to the material when there
	/// is no text. A locked button stops once past halfway, at count 16 of 30, so its alpha never
	/// reaches full.
	/// </summary>
	private void FadeInExec() {

		if (changeText == null){
			renderer.material.color = new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b, Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		} else {
			changeText.color = new Color(changeText.color.r,changeText.color.g,changeText.color.b, Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		}

		if (locked && (count/(float)COUNT_TO) > 0.5f){
			count = 0;
			fadeIn = false;
		}

		count++;
		// The last value written is for count 29, not 30.
		if (count >= COUNT_TO) {
			count = 0;
			fadeIn = false;
		}
	}
	#endregion FadeIn





	#region FadeIn
	/// <summary>
	/// Makes the text transparent at once so the fade starts from zero. Without text, the material
	/// keeps its alpha until the first Update.
	/// </summary>
	public void FadeIn() {
		transform.localScale = origScale;
		count = 0;
		fadeIn = true;
		
		if (changeText == null){
			return;
		}
		changeText.color = new Color(changeText.color.r,changeText.color.g,changeText.color.b, 0f);
	}
	#endregion FadeIn




	#region Lock
	/// <summary>
	/// Half alpha marks a locked button. Press, Activate and OnCursorOver all return early while it
	/// is locked.
	/// </summary>
	public void Lock() {
		locked = true;

		if (changeText == null){
			return;
		}
		changeText.color = new Color(changeText.color.r,changeText.color.g,changeText.color.b, 0.5f);
	}
	#endregion Lock






	#region UnLock
	public void UnLock() {
		locked = false;

		if (changeText == null){
			return;
		}
		changeText.color = new Color(changeText.color.r,changeText.color.g,changeText.color.b, 1f);
	}
	#endregion UnLock



	#region Hide
	/// <summary>
	/// Stops any fade-in first so it can't bring the button back. With text, the material takes the
	/// text's whole colour, RGB included. Without text, every MeshRenderer in the hierarchy, this
	/// one included, becomes transparent.
	/// </summary>
	public void Hide() {

		fadeIn = false;

		if (changeText != null){
			changeText.color = new Color(changeText.color.r,changeText.color.g,changeText.color.b, 0f);
			renderer.material.color = changeText.color;
		} else {
			MeshRenderer[] mrs = gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer mr in mrs){
				mr.material.color = new Color(mr.material.color.r,
				                              mr.material.color.g,
				                              mr.material.color.b,
				                              0f);
			}
		}
	}
	#endregion Hide


	#region ValueModified
	private float ValueModified(float val){

		if (btnType == ButtonType.SLIDER_BUTTON) {
			// Slider values are clamped to -5..5 and the arrow child's x is set to 7.1 per unit.
			// So 3 puts it at 21.3, and 8 clamps to 5 and puts it at 35.5.
			val = Mathf.Clamp(val, -5, 5);
			Transform arrow = transform.FindChild("arrow");
			Vector3 temp = arrow.localPosition;
			temp.x = val * 7.1f;
			arrow.localPosition = temp;
		}

		return val;
	}
	#endregion ValueModified

	#region ChangeState
	public void State(bool on) {

		// Only on/off buttons react. The state child's text becomes the on or off word for the
		// current language, in upper case, and its on and off children are shown or hidden to
		// match.
		if (btnType == ButtonType.ON_OFF_BUTTON) {
			ChangeText stateText = 
				transform.FindChild("state").gameObject.GetComponent<ChangeText>();
			stateText.text = on ? Consts.on[SettingsHandler.LANGUAGE].ToUpper() 
				: Consts.off[SettingsHandler.LANGUAGE].ToUpper();
			
			stateText.transform.FindChild("on").gameObject.active = on;
			stateText.transform.FindChild("off").gameObject.active = !on;
		}

	}
	#endregion ChangeState



	#region Press
	/// <summary>
	/// The click sound plays before the action runs. A missing action only logs a warning.
	/// </summary>
	public void Press() {

		if (locked){ // if we're locked...
			return;
		}

		if (methodToCall == null) { // if no method to call reference
			Debug.LogWarning("No method referenced to press at " + this.name); // warning
		return; // exit
		}

		// if we have an audio clip play it
		if (mouseClick){
			MenuHandler.PlayClip(mouseClick, 0f, 1f);
		}

		// call the method we have to call
		methodToCall();
	}
	#endregion Press



	public void SetSubButtonAction(string name, Action action) {

		// The search includes this button itself, and every button whose name matches is updated,
		// not just the first.
		LabelButton[] buttons = gameObject.GetComponentsInChildren<LabelButton>();

		foreach (LabelButton but in buttons) {
			if (but.name == name) {
				but.methodToCall = action;
			}
		}


	}

	public void PressSubButton(string name) {
		LabelButton[] buttons = gameObject.GetComponentsInChildren<LabelButton>();
		
		foreach (LabelButton but in buttons) {
			if (but.name == name) {
				but.Press();
			}
		}
	}


	#region CreateButton
	/// <summary>
	/// CS_SELECT_BUTTON is stored as NORMAL_BUTTON, but the later choices test _bt, so it still
	/// gets its own settings.
	/// </summary>
	public static LabelButton CreateButton (string _caption, ButtonType _bt, Vector3 _pos, float _scale, Action _methodToCall, int _index, string _activateButton, MenuScreen _screen)
	{
		LabelButton returnValue = null;
		// main menu button
		if (_bt == ButtonType.NORMAL_BUTTON){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("MainMenuButton")))).GetComponent<LabelButton>();
			returnValue.btnType = _bt;
		} 
		// level selection button
		if (_bt == ButtonType.LEVEL_BUTTON){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("LevelButton")))).GetComponent<LabelButton>();
			returnValue.btnType = ButtonType.LEVEL_BUTTON;
		}
		if (_bt == ButtonType.WIDE_BUTTON) {
			// wide main menu button
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("WideMainMenuButton")))).GetComponent<LabelButton>();
			returnValue.btnType = _bt;
		}
		if (_bt == ButtonType.SLIDER_BUTTON) {
			// main menu slider
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("MainMenuSlider")))).GetComponent<LabelButton>();
			returnValue.btnType = _bt;

			// Each LabelButton under the slider, including the slider itself, is initialised and
			// registered. Its index is an offset that grows by 100 each time, added to the
			// slider's index as read at that moment.
			int _idx = 100;
			foreach (LabelButton b in returnValue.gameObject.GetComponentsInChildren<LabelButton>()) {
				b.Init();
				b.index = _idx + returnValue.index;
				_idx += 100;
				_screen.AddButton(b);
			}
		}
		// on/off button
		if (_bt == ButtonType.ON_OFF_BUTTON){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("OnOffMainMenuButton")))).GetComponent<LabelButton>();
			returnValue.btnType = _bt;
		}
		// button activated by other buttons
		else if (_bt == ButtonType.BUTTON_ACTIVATED){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("ButtonCentered")))).GetComponent<LabelButton>();
			returnValue.btnType = ButtonType.BUTTON_ACTIVATED;
		}
		// level complete button
		else if (_bt == ButtonType.LEVEL_COMPLETE_BUTTON){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("LevelCompleteButton")))).GetComponent<LabelButton>();
			returnValue.btnType = ButtonType.LEVEL_COMPLETE_BUTTON;
		}
		// control scheme select button
		else if (_bt == ButtonType.CS_SELECT_BUTTON){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("ControlScheme/SelectButton")))).GetComponent<LabelButton>();
			returnValue.btnType = ButtonType.NORMAL_BUTTON;
		}
		// jump button for control scheme selection
		else if (_bt == ButtonType.R1_BUTTON){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("MainMenuButtonR1")))).GetComponent<LabelButton>();
			returnValue.btnType = ButtonType.R1_BUTTON;
			// Outside the joypad scheme, the first child keeps only its first material.
			if (SettingsHandler.controlScheme != SettingsHandler.ControlScheme.JOYPAD) {
				Renderer _ren_R1 = returnValue.transform.GetChild(0).renderer;
				_ren_R1.materials = new Material[] { _ren_R1.materials[0] };
			}
		}
		// fly button for control scheme selection
		else if (_bt == ButtonType.L1_BUTTON){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("MainMenuButtonL1")))).GetComponent<LabelButton>();
			returnValue.btnType = ButtonType.L1_BUTTON;
			if (SettingsHandler.controlScheme != SettingsHandler.ControlScheme.JOYPAD) {
				Renderer _ren_L1 = returnValue.transform.GetChild(0).renderer;
				_ren_L1.materials = new Material[] { _ren_L1.materials[0] };
			}
		}
		else if (_bt == ButtonType.MOVE_BUTTON){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("MoveButton")))).GetComponent<LabelButton>();
			returnValue.btnType = _bt;
		}


		// save references to highlight object
		Transform _highlight = returnValue.transform.FindChild("highlight");
		if (_highlight != null){
			returnValue.highlight = _highlight.gameObject;
			returnValue.highlight.active = false;
		}

		returnValue.transform.position = MenuScreen.GetWorldPointFromScreen((Vector2)_pos, 1f, true);
		returnValue.transform.localScale = new Vector3(_scale, _scale, 1);
		returnValue.origPos = returnValue.transform.position;

		if (returnValue.btnType != ButtonType.L1_BUTTON && returnValue.btnType != ButtonType.R1_BUTTON && returnValue.btnType != ButtonType.MOVE_BUTTON){
			returnValue.SetText(_caption);
		}
		returnValue.methodToCall = _methodToCall;
		// Index 3 with caption Play gives "_3_:Play", and index -1 gives "__:Play".
		returnValue.name = "_" + (_index > -1 ? _index + "_:" : "_:") + _caption;
		
		
		// specific settings on button types
		if (_bt == ButtonType.NORMAL_BUTTON || _bt == ButtonType.LEVEL_BUTTON || _bt == ButtonType.LEVEL_COMPLETE_BUTTON || _bt == ButtonType.CS_SELECT_BUTTON || _bt == LabelButton.ButtonType.R1_BUTTON || _bt == LabelButton.ButtonType.L1_BUTTON || _bt == LabelButton.ButtonType.WIDE_BUTTON || _bt == LabelButton.ButtonType.ON_OFF_BUTTON) {

			returnValue.inflate = (_bt == LabelButton.ButtonType.WIDE_BUTTON || _bt == LabelButton.ButtonType.ON_OFF_BUTTON || _bt == LabelButton.ButtonType.CS_SELECT_BUTTON) ? false : true;
			returnValue.clickable = true;
			returnValue.index = _index;
			returnValue.pulsateSize = 1.2f;
			
			if (_bt == ButtonType.NORMAL_BUTTON || _bt == ButtonType.LEVEL_COMPLETE_BUTTON || _bt == ButtonType.WIDE_BUTTON || _bt == ButtonType.ON_OFF_BUTTON){
				// Even indices take the child's first material and the rest take the second. In
				// C#, -1 % 2 is -1, so index -1 takes the second.
				if (returnValue.index % 2 == 0) {
					GameObject _c = returnValue.transform.GetChild(0).gameObject;
					_c.renderer.materials = new Material[] { _c.renderer.materials[0] };
				} else {
					GameObject _c = returnValue.transform.GetChild(0).gameObject;
					_c.renderer.materials = new Material[] { _c.renderer.materials[1] };
				}
			}
			
		} 
		else if (_bt == ButtonType.BUTTON_ACTIVATED){
			// These buttons pulsate, can't be clicked, are tied to the named activating button and
			// start hidden.
			returnValue.pulsate = true;
			returnValue.pulsateSize = 1.1f;
			returnValue.clickable = false;
			returnValue.activatedBySpecificButton = true;
			returnValue.activateButton = _activateButton;
			returnValue.index = -1;
			returnValue.Hide();
		} else if (_bt == ButtonType.MOVE_BUTTON) {
			returnValue.pulsate = true;
			returnValue.scaleDuration = 0.7f;
			returnValue.pulsateSize = 1.2f;
			returnValue.clickable = false;
			returnValue.activatedBySpecificButton = true;
			returnValue.activateButton = _activateButton;
			returnValue.index = -1;
			returnValue.Hide();
		}


		// Applied after the block above for L1 and R1. They stay clickable but can't be chosen
		// with the arrow keys.
		if (_bt == ButtonType.R1_BUTTON || _bt == ButtonType.L1_BUTTON){
			returnValue.inflate = true;
			returnValue.clickable = true;
			returnValue.index = _index;
			returnValue.pulsateSize = 1.2f;
			returnValue.chooseable = false;
		}
		
		returnValue.transform.parent = MenuHandler.instance.transform;
		
		_screen.AddButton(returnValue);
		// Called last, so origScale comes from the final scale and the tween duration from
		// scaleDuration.
		returnValue.Init();

		return returnValue;
	}
	#endregion CreateButton


}
