/*
 * Keeps real-time counters updated each frame. totalTime grows every frame. The level counters and
 * totalTimeExcludingMenuPause grow only while a GameHandler exists and MenuHandler is present and
 * not paused for the menu.
 */
using UnityEngine; 

public class TimeHandler : MonoBehaviour {
	public float	totalTime;
	public float	totalTimeExcludingMenuPause;
	public float	levelTime;
	public float	levelTimeExcludingFreeze;

	public float	realDeltaTime;
	float			lastFrameRealTime;

	public static TimeHandler Instance;
	
    void Awake() {
		Instance = this;
		lastFrameRealTime = Time.time;
	}
	
    void Update() {
        realDeltaTime = Time.realtimeSinceStartup - lastFrameRealTime;
        lastFrameRealTime = Time.realtimeSinceStartup;
        totalTime += realDeltaTime;

		if(MenuHandler.instance != null && !MenuHandler.instance.pausedForMenu)
            if (GameHandler.instance != null)
            {
                totalTimeExcludingMenuPause += realDeltaTime;
                levelTime += realDeltaTime;
                // Uses scaled Time.deltaTime, so time spent at timeScale 0 is not counted.
                levelTimeExcludingFreeze += Time.deltaTime;
            }
	}
	
	public void ResetOnStartLevel() {
        levelTime = 0;
        levelTimeExcludingFreeze = 0;
	}
}
