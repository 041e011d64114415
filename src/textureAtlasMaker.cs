/*
 * In the editor, when makeNow is ticked, packs textures into target with no padding and a maximum
 * size of 512. It then pads the atlas to a square and rescales the returned UV rects to match.
 * Each tick runs one pass.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextureAtlasMaker : MonoBehaviour {

	public Texture2D[] textures;
	public Texture2D target;
	public Material material;
	public Rect[] rectArr;
	public bool makeNow;
	
	void Update () {
	
		if(!makeNow)
			return;
		
		makeNow = false;
		
		// The rects are in 0..1 UV space of the packed size, one for each texture in the same
		// order.
		rectArr = target.PackTextures(textures, 0, 512);
		
		
		Debug.Log("target.width= " + target.width + "target.height= " +target.height);
		
		float tmpWidth = target.width;
		float tmpHeight = target.height;
		
		float xDiff = 1;
		float yDiff = 1;
		
		//square it off
		if(target.width > target.height)
		{
			Color[] newPix = new Color[(int)tmpWidth*(int)tmpWidth];
			// Pixels are read before Resize and written back into the lower-left corner of the
			// larger square, with the extra area left as Resize produced it.
			newPix = target.GetPixels();
			target.Resize((int)tmpWidth, (int)tmpWidth);
			target.SetPixels(0,0, (int)tmpWidth, (int)tmpHeight, newPix );
			
			// Example: a 512x256 atlas becomes 512x512, so the packed rects now cover the lower
			// half, and y and height are scaled by 0.5.
			yDiff = tmpHeight/tmpWidth;
			
		}
		
		if(target.height > target.width)
		{
			Color[] newPix = new Color[(int)tmpHeight*(int)tmpHeight];
			
			newPix = target.GetPixels();
			target.Resize((int)tmpHeight, (int)tmpHeight);
			
			target.SetPixels(0,0, (int)tmpWidth, (int)tmpHeight, newPix );
			
			xDiff = tmpWidth/tmpHeight;
		}
		
		// Uploads the squared atlas.
		target.Apply();
		
		for(int i=0; i< rectArr.Length; i++)
		{
			rectArr[i].x *= xDiff;
			rectArr[i].y *= yDiff;
		
			rectArr[i].width  *= xDiff;
			rectArr[i].height *= yDiff;
			
			Debug.Log(textures[i].name + "  " + rectArr[i]);
		}
	
	}
}
