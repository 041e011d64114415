/*
 * Creates and manages menu labels: objects made from prefabs, whose text goes through a ChangeText
 * component. Awake caches the ChangeText and every CopyTextFromParent below the label, so SetLayer
 * can reach the child texts. CreateLabel is the usual entry point. It instantiates the prefab for
 * a LabelType, places it from a screen position, sets its text, registers it with a MenuScreen and
 * parents it under MenuHandler.instance. FadeOut starts a timed fade that Update drives through
 * the virtual ChangeAlpha.
 */
using UnityEngine;


public class Label : MonoBehaviour
{

	/// <summary>
	/// Filled once in Awake. It is empty, not null, when no child has the component, so SetLayer's
	/// loop then does nothing.
	/// </summary>
	protected CopyTextFromParent[] childTextsArr;

	public enum LabelType
	{
		LEVEL_SELECTION_BAR, // number on level selection bar
		CAPTION_LABEL, // caption 
		CAPTION_LEFT, // caption left aligned
		LEFT_LABEL, // small metrics, left aligned
		LEVEL_COMPLETE, // 'level complete'
		CENTERED_LABEL, // small and centered
		NORMAL_LEFT, // normal text but aligned to the left
		ACHIEVEMENT_INFO,
		ACHIEVEMENT_UNLOCKED
	}







	public Vector3 origScale;
	public ChangeText		changeText;

	[HideInInspector]
	public Vector3	origPos;

	private bool IsFadingOut = false;
	private float fadeOutStartTime;
	private float fadeOutDuration = 1.0f;
	
	public Label.LabelType labelType;





	#region variables

	private float		_x;

	/// <summary>
	/// The getter reads the live transform, not _x, so it reflects moves made by any other code.
	/// The setter changes only the x coordinate.
	/// </summary>
	public float x
	{
		get
		{
			return this.transform.position.x;
		}

		set
		{
			_x = value;
			transform.position = new Vector3(_x, transform.position.y, transform.position.z);
		}

	}



	private float		_y;

	public float y
	{
		get
		{
			return this.transform.position.y;
		}

		set
		{
			_y = value;
			transform.position = new Vector3(transform.position.x, _y, transform.position.z);
		}

	}

	#endregion variables


	void Awake () {
		changeText = (ChangeText)GetComponent(typeof(ChangeText));

		Component[] children = gameObject.GetComponentsInChildren(typeof(CopyTextFromParent));
		childTextsArr = new CopyTextFromParent[children.Length];
		for ( int i = 0; i < children.Length; ++i ) {
			childTextsArr[i] = (CopyTextFromParent) children[i];
		}
	}







	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (IsFadingOut) {
			// Uses real time, so the fade still runs when the time scale is zero. The value goes
			// from -1 at the start to 0 after fadeOutDuration, and its negation is the alpha. For
			// example, 0.25 s into a 1 s fade gives -0.75, so the alpha is 0.75.
			float fadeAmount = (Time.realtimeSinceStartup - (fadeOutStartTime + fadeOutDuration)) / fadeOutDuration;
			ChangeAlpha (-fadeAmount);
			// Checked after the alpha is applied, so the frame that passes the end still writes
			// its value before the fade is switched off.
			if (fadeAmount > 0)
			{ 
				fadeAmount = 0; 
				IsFadingOut = false;
			}
		}	
	}

	public void FadeOut (){
		IsFadingOut = true;
		fadeOutStartTime = Time.realtimeSinceStartup;
	}

	public void SetText (string _txt){
		changeText.text = _txt;
	}

	/// <summary>
	/// Child texts get a queue one below the label's own, so they are drawn before it. For example,
	/// 3000 gives the label 3000 and each child 2999.
	/// </summary>
	public void SetLayer( int _layer ) {
		renderer.material.renderQueue = _layer;
		for (int i = 0; i < childTextsArr.Length; ++i) {
			childTextsArr[i].renderer.material.renderQueue = _layer - 1;
		}
	}


	/// <summary>
	/// The z of _pos is dropped and _scale applies to x and y only. Captions are upper-cased except
	/// for NORMAL_LEFT and CAPTION_LEFT. The object name keeps the original case, so "Options"
	/// shows as OPTIONS and is named _LABEL_Options.
	/// </summary>
	public static Label CreateLabel (string _caption, Label.LabelType _type, Vector3 _pos, float _scale, MenuScreen _screen)
	{
		Label returnValue = null;
		if (_type == LabelType.LEVEL_SELECTION_BAR){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("LevelSelectionBar")))).GetComponent<Label>();
		} else if (_type == LabelType.CAPTION_LABEL){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("CaptionLabel")))).GetComponent<Label>();
		} else if (_type == LabelType.CAPTION_LEFT){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("CaptionLeft")))).GetComponent<Label>();
		} else if (_type == LabelType.LEFT_LABEL){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("LeftLabel")))).GetComponent<Label>();
		} else if (_type == LabelType.LEVEL_COMPLETE){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("LevelCompleteLabel")))).GetComponent<Label>();
		} else if (_type == LabelType.CENTERED_LABEL){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("CenteredLabel")))).GetComponent<Label>();
		} else if (_type == LabelType.NORMAL_LEFT){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("NormalTextLeftAligned")))).GetComponent<Label>();
		} else if (_type == LabelType.ACHIEVEMENT_INFO){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("AchievementButton")))).GetComponent<Label>();
		} else if (_type == LabelType.ACHIEVEMENT_UNLOCKED){
			returnValue = ((GameObject) (GameObject.Instantiate(Resources.Load("AchievementUnlocked")))).GetComponent<Label>();
		}

		returnValue.labelType = _type;
		returnValue.transform.position = MenuScreen.GetWorldPointFromScreen((Vector2) _pos, 1f, true);
		returnValue.transform.localScale = new Vector3(_scale, _scale, 1);
		returnValue.origPos = returnValue.transform.position;

		if (returnValue.labelType != LabelType.NORMAL_LEFT && returnValue.labelType != LabelType.CAPTION_LEFT){
			returnValue.SetText(_caption.ToUpper());
		} else {
			returnValue.SetText(_caption);
		}
		returnValue.name = "_LABEL_" + _caption;

		_screen.AddLabel(returnValue);

		// Assigning the parent keeps the world position, so origPos stays valid.
		returnValue.transform.parent = MenuHandler.instance.transform;
		return returnValue;
	}





	/// <summary>
	/// Keeps the RGB of the renderer's material and writes the colour to the text only, so the text
	/// also takes the material's RGB.
	/// </summary>
	public virtual void ChangeAlpha( float _alpha ) {
		Color temp = renderer.material.color;
		temp.a = _alpha;
		changeText.color = temp;
	}
}
