/*
 * Waits until both timed triggers report a recent entry at the same time, then swaps target for
 * replacer. The replacer is shown at the target's position with its velocity, optional particles
 * spawn there, and the target, both triggers and this object are destroyed.
 */
using UnityEngine;

public class TimedTriggerListener : MonoBehaviour 
{
	public TimedTrigger trigger1;
	public TimedTrigger trigger2;
	public GameObject target;
	public GameObject replacer;
	public GameObject particles;
	// Use this for initialization
	void Start () 
	{
		Tools.DeActivateObjectAndChildren(replacer);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (trigger1.hasBeenTriggered && trigger2.hasBeenTriggered)
		{
			Debug.Log("MAKE SECRET");
			
			Tools.ActivateObjectAndChildren(replacer);
			replacer.transform.position = target.transform.position;
			if (particles != null)
			{
				Instantiate(particles, target.transform.position, Quaternion.AngleAxis(0, Vector3.forward));
			}
			replacer.rigidbody.velocity = target.rigidbody.velocity;
			Destroy(target);
			Destroy(trigger1.gameObject);
			Destroy(trigger2.gameObject);
			Destroy(gameObject);
			
		}
	}
	

}
