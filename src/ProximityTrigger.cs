using UnityEngine;

/// <summary>
/// Each frame sends OnProximityToMax to every body within triggerRange, either the collider's
/// object or its parent with a rigidbody.
/// </summary>
public class ProximityTrigger : MonoBehaviour
{
	public
	float 		triggerRange = 500.0f;
	
	void Start()
	{
	}

	void Update ()
	{
		Collider[] playerId = Physics.OverlapSphere(transform.position, triggerRange);

		for(int i = 0; i<playerId.Length; i++)
		{
			if (playerId[i].gameObject.rigidbody != null)
			{
				playerId[i].gameObject.SendMessage("OnProximityToMax", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				if(playerId[i].transform.parent != null
				&& playerId[i].transform.parent.rigidbody != null)
				{
					playerId[i].transform.parent.gameObject.SendMessage("OnProximityToMax", SendMessageOptions.DontRequireReceiver);
				}
			}
		}

	}
}
