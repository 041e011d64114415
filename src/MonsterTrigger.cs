/*
 * Raises a flag when the GameHandler's max object enters this trigger; only other code clears it.
 */
using UnityEngine;

public class MonsterTrigger : MonoBehaviour
{
	public bool isTriggered = false;

	
	void Awake ()
	{
	
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (GameHandler.instance != null && col.gameObject == GameHandler.instance.max)
			isTriggered = true;
	}
}
