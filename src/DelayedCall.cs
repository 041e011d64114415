/*
 * Sends a named message to a target object once a delay has passed. It counts either real time, so
 * it still fires while Time.timeScale is 0, or scaled game time. If asked, it waits while the menu
 * pause flag is set. It removes itself after firing, whether or not the target was still active.
 */
using System;
using UnityEngine;

public class DelayedCall : MonoBehaviour
{
	private float startTime;
	public float delay = 0;
	public GameObject target;
	public string message;
	public UnityEngine.Object param = null;
	public bool runInFreezeMode = true;
	private float lastFrameRealTime = 0;
	private float totalTimeRunning = 0;
	public bool delayOnPausedForMenu;

	void Start()
	{
		totalTimeRunning = 0;
		lastFrameRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (delayOnPausedForMenu && MenuHandler.instance.pausedForMenu)
		{
			Debug.Log("Delayed call suspended : " + message);
			return;
		}

		float deltaTime = Time.realtimeSinceStartup - lastFrameRealTime;
		lastFrameRealTime = Time.realtimeSinceStartup;
		
		if (runInFreezeMode)
		{
			totalTimeRunning += deltaTime;
		}
		else
		{
			totalTimeRunning += Time.deltaTime;
		}
		
		if (totalTimeRunning >= delay)
		{
			if (target != null && target.active)
			{
				target.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
			}
			Destroy(this);
		}
	}
}
