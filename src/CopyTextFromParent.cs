/*
 * Makes this object a drop shadow of its parent's text: Awake turns its own ChangeText black, and
 * Update copies the parent's ChangeText string whenever it differs. Both this object and its
 * parent need a ChangeText.
 */
using UnityEngine;

public class CopyTextFromParent : MonoBehaviour {

	private ChangeText sourceText;
	private ChangeText targetText;
	
	private void Awake () {
		sourceText = (ChangeText)transform.parent.gameObject.GetComponent(typeof(ChangeText));
		targetText = (ChangeText)GetComponent(typeof(ChangeText));
		targetText.color = Color.black;
	}
	
	private void Update () {
		if (sourceText == null)
		{
			sourceText = (ChangeText)transform.parent.gameObject.GetComponent(typeof(ChangeText));
		}
		if (sourceText == null)
		{
			return;
		}
		// Comparing first avoids resetting the TextMesh when nothing changed.
		if (targetText.text == sourceText.text)
		{
			return;
		}
		targetText.text = sourceText.text;
	}
}
