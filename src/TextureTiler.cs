using UnityEngine;

/// <summary>
/// Every physics step replaces the material with a copy tiled horizontally at localScale.x / 10,
/// e.g. scale 30 tiles 3 times.
/// </summary>
public class TextureTiler : MonoBehaviour
{

	public Material mat;

	public	void Start ()
	{	
	}

	public void FixedUpdate ()
	{
		Material tmp  = new Material(renderer.sharedMaterial);
		Transform t  = (Transform) this.gameObject.GetComponent(typeof(Transform));
		tmp.SetTextureScale ("_MainTex", new Vector2(t.localScale.x/10, 1));
		
		renderer.sharedMaterial = tmp;
	}
}
