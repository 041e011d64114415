using UnityEngine;

/// <summary>
/// Every physics step tiles this renderer's own copy of the material horizontally at
/// localScale.x / 10, e.g. scale 30 tiles 3 times.
/// </summary>
public class TextureTiler : MonoBehaviour
{

	public Material mat;

	public	void Start ()
	{	
	}

	public void FixedUpdate ()
	{
		Material material  = renderer.material;
		material.SetTextureScale ("_MainTex", new Vector2(transform.localScale.x/10, 1));
		
		renderer.sharedMaterial = material;
	}
}
