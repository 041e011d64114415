/*
 * Sets hasBeenTriggered when triggerObject enters and clears it triggerResetTime seconds later
 * through Tools.Invoke, so the flag marks a recent entry.
 */
using UnityEngine;

public class TimedTrigger : MonoBehaviour 
{
	public bool hasBeenTriggered = false;
	public GameObject triggerObject; //can be null
	public float triggerResetTime;
	private float startTime;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if (other.gameObject == triggerObject)
		{
			hasBeenTriggered = true;
			Tools.Invoke("WaitAndStart", triggerResetTime, gameObject);
		}
	}
	
	public void WaitAndStart()
	{
		hasBeenTriggered = false;
	}
}
