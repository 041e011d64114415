/*
 * A ball that is replaced by rewardObject rewardDelay seconds after the player touches it. The
 * reward takes the ball's position and velocity, and the ball destroys itself. Shoot launches the
 * ball once with ballVelocity and a sound. Goal, sent by the goal trigger, switches off the
 * reward.
 */
using UnityEngine;

public class MonsterFootball : MonoBehaviour
{
	public GameObject rewardObject;
	public AudioClip sound;
	public AudioClip shootSound;
	public float rewardDelay = 0.5f;
	private bool hasBeenShot = false;

	public Vector3 ballVelocity = Vector3.zero;
	public bool change = true;
	void Start ()
	{
		// The reward stays hidden until Reward shows it.
		Tools.DeActivateObjectAndChildren(rewardObject);
	}
	
	public void Shoot ()
	{
		if (hasBeenShot)
		{
			return;
		}
		
		hasBeenShot = true;
		Tools.MakeSoundObject(gameObject, transform.position, shootSound, 150);
		gameObject.rigidbody.velocity = ballVelocity;
	}
	
	void OnCollisionEnter(Collision col)
	{
		if (!change)
		{
			return;
		}
		if (col.collider.gameObject == GameHandler.instance.max)
		{
			if (rewardObject != null)
			{
				Tools.Invoke("Reward", rewardDelay, gameObject);	
			}
		}
	}
	
	void Reward ()
	{
		Tools.MakeSoundObject(gameObject, transform.position, sound, 150);
		Tools.ActivateObjectAndChildren(rewardObject);
		rewardObject.transform.position = transform.position;
		rewardObject.rigidbody.velocity = rigidbody.velocity;
	
		Destroy(gameObject);
	}
	
	void Goal()
	{
		change = false;
	}
}
