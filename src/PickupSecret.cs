/*
 * A secret collectible that sends AddToSecrets to the score listener and destroys itself on
 * trigger or collision contact with the player; without a rigidbody, its collider becomes a
 * trigger.
 */
using UnityEngine;

[RequireComponent (typeof(Collider))]    // require a collider
public class PickupSecret : MonoBehaviour
{	
	public bool startSleeping = true;
	void Start() 
	{
		if (rigidbody == null)
		{
			collider.isTrigger = true;
		}
		else
		{
			if (startSleeping)
			{
				rigidbody.Sleep();
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == GameHandler.instance.max) 
		{
			Message.Instance.Send("score", "AddToSecrets",this);
			Destroy(gameObject);
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject == GameHandler.instance.max) 
		{
			Message.Instance.Send("score", "AddToSecrets",this);
			Destroy(gameObject);
		}
	}
}
