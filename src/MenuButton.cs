/*
 * When this object's collider is clicked, it logs the current scene and returns to the menu
 * through the GameHandler under CameraPlatform.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {


	public string loadScene = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnMouseDown(){
        Debug.Log("loadedLevel= " + Application.loadedLevelName);
        GameHandler gameHandler =(GameHandler)GameObject.Find("CameraPlatform").GetComponentInChildren(typeof(GameHandler)); 


           gameHandler.GotoMenu();

	}

    void OnDrawGizmos()
    {
    }
}
