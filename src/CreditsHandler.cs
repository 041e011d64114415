/*
 * Loads the credits titles and body text from Resources into two ChangeText components and records
 * the body's rendered height.
 */
using UnityEngine;

public class CreditsHandler : MonoBehaviour {

	public ChangeText titles;
	public ChangeText text;
	public float height;

	// Use this for initialization
	void Start () {
		titles.text = ((TextAsset)Resources.Load("credits/titles", typeof(TextAsset))).text;
		text.text = ((TextAsset)Resources.Load("credits/text", typeof(TextAsset))).text;

		// Shifts each block down by half of its rendered height, measured after the text was
		// assigned.
		titles.transform.position -= Vector3.up * titles.gameObject.renderer.bounds.size.y * 0.5f;
		text.transform.position -= Vector3.up * text.gameObject.renderer.bounds.size.y * 0.5f;
		height = text.gameObject.renderer.bounds.size.y;

	}
}
