using UnityEngine;
using System;

/// <summary>
/// Persists across scenes and carries levelToLoad into the loader scene.
/// </summary>
public class LoadHandler : MonoBehaviour
{
	public bool introLoadedFromExtras;
	public int levelToLoad = 1;
	public int[] loadScreenArray = new int[]{1,2,3,4,5,6,7};
	public int loadScreenArrayPos = 0;
	
	public static LoadHandler instance = null; //Static instance of LoadHandler which allows it to be accessed by any other script.
	void Start()
	{
		DontDestroyOnLoad(this.gameObject);
		instance = this;
		StopAllCoroutines();
	}
	
	public static LoadHandler GetInstance()
	{
		
		if (instance == null)
		{
			// The added component is the instance at once, so a call before its Start finds it.
			instance = MenuHandler.guiCam.gameObject.AddComponent<LoadHandler>();
			return instance;
		}
		return instance;
		
	}
	
	public static void LoadMenu()
	{
		Debug.Log("LoadMenu");
		Application.LoadLevel(1); 
	}
	
	public static void GotoLoadScreen() 
	{
		GC.Collect();
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("loader"); 
	}
	
	#region Level Load
	
	public void LoadLevel()
	{
		Application.LoadLevel(levelToLoad);
	}
	
	public void StartLevel(int levelNum)
	{
		// Build index is levelNum + 1, so level 1 loads index 2, one past the menu at index 1.
		levelToLoad = levelNum + 1;
		Transition.GetInstance().TransOut("ExecLoad", this.gameObject);
		
	}
	
	public void ExecLoad()
	{
		GotoLoadScreen();
	}
	
	public void LoadWithoutLoadScreen()
	{
		Transition.GetInstance().camera.enabled = false;
		Application.LoadLevel(levelToLoad);
	}
	
	public void LoadOutro()
	{
		// Restores normal speed so the outro does not run paused or slowed.
		Time.timeScale = 1;
		GameHandler.instance.Clean();
		GameHandler.instance = null;
		Application.LoadLevel("Outro");
	}
	
	

	#endregion
}
