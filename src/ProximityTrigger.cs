/*
 * Every frame, sends OnProximityToMax to each object within triggerRange that has a rigidbody, or
 * else to the parent of a collider whose parent has one; objects without a receiver are ignored.
 */
using UnityEngine;

public class ProximityTrigger : MonoBehaviour
{
	public
	float 		triggerRange = 500.0f;
	
	void Start()
	{
	}

	void Update ()
	{
		Collider[] nearbyColliders = Physics.OverlapSphere(transform.position, triggerRange);

		for(int i = 0; i<nearbyColliders.Length; i++)
		{
			if (nearbyColliders[i].gameObject.rigidbody != null)
			{
				nearbyColliders[i].gameObject.SendMessage("OnProximityToMax", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				if(nearbyColliders[i].transform.parent != null
				&& nearbyColliders[i].transform.parent.rigidbody != null)
				{
					nearbyColliders[i].transform.parent.gameObject.SendMessage("OnProximityToMax", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

	}
}
