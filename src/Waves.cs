/*
 * Scrolls the textures of material slots 1 and 2 sideways by a fixed amount every frame, so the
 * wave speeds are per frame rather than per second.
 */
using UnityEngine;

public class Waves : MonoBehaviour {
	public float wavespeed_front;
	public float wavespeed_back;
	public Renderer theRenderer;
	private Vector2 offset_front;
	private Vector2 offset_back;
	// Use this for initialization
	void Start () {
		if (theRenderer == null)
		{
			theRenderer = renderer;
		}
	}

	// Update is called once per frame
	void Update () {
		offset_front = offset_front + new Vector2(wavespeed_front,0);
		offset_back  = offset_back  + new Vector2(wavespeed_back,0);

		// Outside play mode the shared materials are edited, which avoids creating per-instance
		// material copies.
		if(!Application.isPlaying)
		{
			theRenderer.sharedMaterials[1].SetTextureOffset("_MainTex", offset_front);
			theRenderer.sharedMaterials[2].SetTextureOffset("_MainTex", offset_back);
		}
		else
		{
			theRenderer.materials[1].SetTextureOffset("_MainTex", offset_front);
			theRenderer.materials[2].SetTextureOffset("_MainTex", offset_back);
			
		}
	}
}
