/*
 * Switches kinematicGameObject's Rigidbody after a delay counted in frames when an object named
 * targetName1 enters or leaves. Entering counts up to releaseVal and makes the body dynamic.
 * Leaving counts up to holdVal and makes it kinematic again.
 */
using UnityEngine;

public class KinematicTrigger : MonoBehaviour {

    public string targetName1;
	public GameObject kinematicGameObject;

	public bool release;
	public bool hold;
	public int triggerTimer;
	public int releaseVal;
	public int holdVal;

	void OnTriggerEnter(Collider victim)
	{
		if(victim.gameObject.name == targetName1)
		{
		hold = false;
		release = true;
		triggerTimer = 0;
		}
	}
	void OnTriggerExit(Collider victim)
	{
		if(victim.gameObject.name == targetName1)
		{
		release = false;
		hold = true;
		triggerTimer = 0;
		}
	}
	
	void Update()
	{
		if(release == true)
		{
		triggerTimer++;

		// This is an equality test and counting starts at 1 on the first frame after entry, so a
		// value of 0 or less never fires.
		if(triggerTimer == releaseVal)
		{
		kinematicGameObject.rigidbody.isKinematic = false;
		}
		}
		else if(hold == true)
		{
		triggerTimer++;

		if(triggerTimer == holdVal)
		{
		kinematicGameObject.rigidbody.isKinematic = true;
		}
		}
	}
}
