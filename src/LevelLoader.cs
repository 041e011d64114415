/*
 * Starts a transition when the loader scene begins. ExecLoad frees unused assets and memory, then
 * has LoadHandler load levelToLoad.
 */
using UnityEngine;
using System;

public class LevelLoader : MonoBehaviour
{
	bool loadInited = false;
	void Start()
	{
		Transition.GetInstance().TransIn("ExecLoad", this.gameObject);
	}
	
	void ExecLoad()
	{
		StopAllCoroutines();
		Resources.UnloadUnusedAssets();
		GC.Collect();
		LoadHandler.instance.LoadLevel();
		loadInited = true;
	}
}
