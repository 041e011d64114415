/*
 * On mouse release, reveals the LoadScreen object's renderer and loads the scene at build index
 * id.
 */
using UnityEngine;

public class LevelButtonSimple : MonoBehaviour {
	public Vector3 origPos; 
	public string loadScene;
	public int id;
	
	 void  Start (){
	}
	
	 void OnMouseDown () {
	}	
	 void OnMouseUp () {
		GameObject loadScreen = GameObject.Find("LoadScreen");
		loadScreen.renderer.enabled = true;
		Application.LoadLevel(id);
	}
}
