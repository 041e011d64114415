/*
 * Sets main texture offset, scale and a white tint on every instance material of this renderer. In
 * play mode it runs once from Awake if runOnStart is set, and the component then removes itself.
 * In edit mode, ticking runNow in the inspector applies it once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UvModder : MonoBehaviour {
	
	public string textureName;
	public Vector2 offset = new Vector2(0.0f, 0.0f);
	public Vector2 size = new Vector2(1.0f, 1.0f);
	
	public bool runNow;
	public bool runOnStart = true;
	
	// Use this for initialization
	void Awake () {
		
		if(	!Application.isPlaying ) return;
		
		if(runOnStart)
		{
			// The flag is cleared so the change happens only once.
			runOnStart = false;
			ModUv();
		}
	}
	
	public void ModUv(){
		for(int i =0; i < renderer.materials.Length; i++)
		{
			renderer.materials[i].SetTextureOffset("_MainTex", offset);
			renderer.materials[i].SetTextureScale("_MainTex", size);
			renderer.materials[i].SetTextureScale("_MainTex", size);
			
			renderer.materials[i].SetColor("_Color", Color.white);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// In play mode the component is removed on its first Update, so runNow takes effect only
		// in the editor.
		if(	Application.isPlaying )
			Destroy(this);
		
		if(runNow)
		{
			runNow =false;
			ModUv();
		}
	}
}
