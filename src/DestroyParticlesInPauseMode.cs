using UnityEngine;

public class DestroyParticlesInPauseMode : MonoBehaviour {
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Removes the whole particle object as soon as the game enters freeze mode, rather than
		// only pausing it.
		if(GameHandler.instance != null && GameHandler.instance.freezeMode){
			Destroy(this.gameObject);
		}
	
	}
}
