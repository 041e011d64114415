/*
 * Sets main texture tiling once in Awake and then removes itself. In play mode it first applies
 * the inspector tileX/tileY, or locks Y to the aspect ratio, to one or all instance materials. It
 * then recomputes tileX/tileY from its own or its parent's scale using the preset flags. Finally
 * it writes these values, with an optional offset, to every shared material.
 */
using UnityEngine;

public class TileTexture : MonoBehaviour {
	
	public int targetMaterialIndex;
	public float tileX;
	public float tileY;
	
	public float offsetX;
	public float offsetY;
	
	
	public bool all = true;
	public bool lockAspectRatioFromX;
	public bool useParentScale;
	
	public bool showMe;
	
	public bool divideBy4;
	public bool divideX4Y2;
	public bool divideBy7;
	public bool divideX4multiplyY2;
	public bool divideByX3Y6;
	public bool divideByX6;
	public bool divideBy2;
	
	public bool Suburbia_Mg;
	public bool Suburbia_water;
	
	Vector3 scale;
	float aspectRatio;
	public bool offset_on =true;

	void Awake () {
		showMe = true;
		
		Texture2D tex2d = (Texture2D) renderer.sharedMaterial.GetTexture("_MainTex");
		// This is the texture aspect divided by the object's X/Y scale ratio. Example: a 512x256
		// texture on a 20x10 object gives 2/2 = 1, so the aspect lock makes tileY equal tileX.
		aspectRatio = (float)tex2d.width/tex2d.height/(transform.localScale.x / transform.localScale.y);
		
		if(Application.isPlaying)
		{
		// When all is false, only the material at targetMaterialIndex is changed.
		if(!all){
		if(!lockAspectRatioFromX)
		renderer.materials[targetMaterialIndex].SetTextureScale("_MainTex", new Vector3(tileX, tileY));
		else
		renderer.materials[targetMaterialIndex].SetTextureScale("_MainTex", new Vector3(tileX, tileX*aspectRatio) );
		
		if (offset_on)
		renderer.materials[targetMaterialIndex].SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
		}
		
		
		
		else{
		for(int i=0; i<renderer.materials.Length; i++)
		{
			if(!lockAspectRatioFromX)
			renderer.materials[i].SetTextureScale("_MainTex", new Vector3(tileX, tileY));
			else
			renderer.materials[i].SetTextureScale("_MainTex", new Vector3(tileX, tileX*aspectRatio) );
			
			if (offset_on)
			renderer.materials[i].SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
		}
		}
		}
		
		
		
		if(useParentScale)
		{
			scale = this.transform.parent.localScale;
		}
		else
		{
			scale = this.transform.localScale;
		}
		
		
		// Each preset flag is checked in order and overwrites tileX/tileY, so the last flag set
		// wins. Example: divideBy4 on an X scale of 20 gives tileX 5. With no flag set, the
		// inspector values stay.
		if(divideBy4)
		{
			tileX = scale.x/4;
			tileY = scale.y/4;
		}
		
		
		
		if(divideX4Y2)
		{
			tileX = scale.x/4;
			tileY = scale.y/2;
		}
		
		if(divideBy7)
		{
			tileX = scale.x/7;
			tileY = scale.y/7;
		}
		
		if(divideX4multiplyY2)
		{
			tileX = scale.x/4;
			tileY = scale.y*2;
		}
		
		if(divideByX3Y6)
		{
			tileX = scale.x/3;
			tileY = scale.y/6;
		}
		
		if(divideByX6)
		{
			tileX = scale.x/6;
			tileY = scale.y/6;
		}
		
		if(divideBy2)
		{
			tileX = scale.x/2;
			tileY = scale.y/2;
		}
		
		if(Suburbia_Mg)
		{
			tileX = scale.x/30;
			tileY = scale.y/30;
		}
		
		if(Suburbia_water)
		{
			tileX = scale.x/8;
			tileY = scale.y/8;
		}
		
		
		// showMe was set to true at the top of Awake, so this pass always runs. It writes to
		// shared materials, which in edit mode are the material assets themselves.
		if(showMe)
		{
			showMe = false;
			for(int i=0; i<renderer.sharedMaterials.Length; i++)
			{
				if(!lockAspectRatioFromX)
				renderer.sharedMaterials[i].SetTextureScale("_MainTex", new Vector3(tileX, tileY));
				else
				renderer.sharedMaterials[i].SetTextureScale("_MainTex", new Vector3(tileX, tileX*aspectRatio) );
						
				if (offset_on)
				renderer.sharedMaterials[i].SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
			}	
		}

		
		// The component removes itself, so the tiling is applied only once.
		Destroy(this);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
