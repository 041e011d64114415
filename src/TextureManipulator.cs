/*
 * Every frame, resets this renderer's main texture to unit scale and zero offset, or mirrors it
 * horizontally when mirror is set.
 */
using UnityEngine;

public class TextureManipulator : MonoBehaviour {

	Vector2 textSize;
	public bool mirror;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(gameObject.renderer == null)
		{
			return;
		}
			
		Vector2 offset = new Vector2(0,0);
		Vector2 origTextSize = new Vector2(gameObject.renderer.sharedMaterial.mainTexture.width, gameObject.renderer.sharedMaterial.mainTexture.height);
	
		Vector2 scale = new Vector2(1,1);
		
		if(mirror)
		{
			scale = new Vector2(-1,1);
			// A scale of -1 with an offset of 1 maps u to 1 - u, so u = 0.25 samples 0.75 and the
			// full texture stays in view.
			offset = new Vector2(1, 0);
		}	
		
		
		// In edit mode the shared material is changed; in play mode renderer.material gives this
		// renderer its own copy, so other objects are not affected.
		if(!Application.isPlaying)
		{
			gameObject.renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
			gameObject.renderer.sharedMaterial.SetTextureScale  ("_MainTex", scale);
		}
		else
		{
			gameObject.renderer.material.SetTextureOffset ("_MainTex", offset);
			gameObject.renderer.material.SetTextureScale  ("_MainTex", scale);			
		}
		
	}
}
