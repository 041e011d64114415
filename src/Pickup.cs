/*
 * A collectible that reacts to trigger or collision contact with the player. It sends AddToScore
 * or AddToSecrets to the score listener depending on isSecret, marks itself taken, hides itself
 * and its children, and plays its sound. Without a rigidbody, its collider becomes a trigger.
 */
using UnityEngine;

[RequireComponent (typeof(Collider))]    // require a collider
public class Pickup : MonoBehaviour
{	
	
	public bool isSecret = false;
	public bool taken = false;
	public AudioClip sound;
	public float amount = 1;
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

	void OnEnable()
	{
		// A taken pickup hides itself again each time it is enabled.
		if (taken)
		{
			Tools.DeActivateObjectAndChildren(gameObject);
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == GameHandler.instance.max) 
		{
			if (!isSecret)
			{
				Message.Instance.Send("score", "AddToScore",this);
			}
			else
			{
				Message.Instance.Send("score", "AddToSecrets",this);
			}
			taken = true;
			Tools.DeActivateObjectAndChildren(gameObject);
			Tools.MakeSoundObject(transform.position, sound, 200);
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject == GameHandler.instance.max) 
		{
			if (!isSecret)
			{
				Message.Instance.Send("score", "AddToScore",this);
			}
			else
			{
				Message.Instance.Send("score", "AddToSecrets",this);
			}
			taken = true;
			Tools.DeActivateObjectAndChildren(gameObject);
			Tools.MakeSoundObject(transform.position, sound, 200);
		}
	}
}
