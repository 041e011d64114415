/*
 * Queues drawing rigidbodies that enter this trigger, each stamped with its entry time. After two
 * seconds each one is fired straight up at speed |mass*0.8 - shootForce|, with particles and a
 * boom. Bodies that leave before then are dequeued, and destroyed ones are pruned each frame. The
 * fuse sound loops through the Audio component, and moveSound's volume follows whether the
 * followed target is moving sideways.
 */
using UnityEngine;
using System.Collections.Generic;

public struct SpaceInvaderCannonObject
{
	
	public Rigidbody rigidBody;
	public float enterTime;
	
	/// <summary>
	/// This records Time.time at creation, so the two-second delay in Update counts from the first
	/// entry.
	/// </summary>
	public SpaceInvaderCannonObject(Rigidbody body)
	{
		this.rigidBody = body;
		this.enterTime = Time.time;
	}
	
	
}

public class SpaceInvaderCannon : MonoBehaviour {

	public GameObject cameraTrigger;
	private CameraChangeTrigger cct;
	public List<SpaceInvaderCannonObject> shootObjects = new List<SpaceInvaderCannonObject>();
	
	// we do the sound in here
	public AudioClip cannonBoom;
	public AudioClip cannonFuse;
	public GameObject moveSound;
	private GameObject shootCol;
	private Audio audioScript;
	private bool shooting;
	public GameObject spawnParticles;
	public float shootForce = 300f;
	private FollowTarget2D ft;

	// Use this for initialization
	void Start () {
		audioScript = (Audio)GetComponent(typeof(Audio));
		ft = (FollowTarget2D)GetComponent(typeof(FollowTarget2D));
		if(cameraTrigger == null)
		{
			cameraTrigger = GameObject.Find("Space Camera Trigger");
		}
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < shootObjects.Count; i++)
		{
			// remove missing objects from list!
			if(shootObjects[i].rigidBody == null)
			{
				shootObjects.Remove(shootObjects[i]);
			}
			// start shooting if time is up
			else if(Time.time > shootObjects[i].enterTime + 2f)
			{
				Shoot(shootObjects[i]);
			}
		}

		if(moveSound != null)
		{
			if(Mathf.Abs(ft.target.rigidbody.velocity.x) > 0.1f)
			{
				moveSound.audio.volume = 1;
			}
			else
			{
				moveSound.audio.volume = 0;
			}
		}

		if (shootObjects.Count == 0)
		{
			audio.Stop();
		}
	}

	public void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.layer == LayerMask.NameToLayer("DrawingColliders"))
		{
			shootCol = col.gameObject;

			if(col.attachedRigidbody != null)
			{
				AddRigidbodyToShootList(col.attachedRigidbody);
				shooting = true;
	
				audio.clip = cannonFuse;
				if(audioScript != null)
				{
					audioScript.PlaySound();
					audioScript.looping = true;
				}
			}
			else
			{
				// A drawing collider without a rigidbody cannot be launched, so it is destroyed
				// instead.
				Destroy(col.gameObject);
			}
		}
	}

	private void AddRigidbodyToShootList(Rigidbody _body)
	{
		// Bodies already queued are skipped, so re-entering does not reset their entry time.
		for(int i = 0; i < shootObjects.Count; i++)
		{
			if(_body == shootObjects[i].rigidBody)
			{
				return;
			}
		}
		shootObjects.Add(new SpaceInvaderCannonObject(_body));
	}

	public void OnTriggerExit(Collider col)
	{
		if(col.attachedRigidbody ==null)
		{
			return;
		}
		if(shootObjects == null || shootObjects.Count == 0)
		{
			return;
		}
		for(int i = 0; i < shootObjects.Count; i++)
		{
			if(col.attachedRigidbody == shootObjects[i].rigidBody)
			{
				shootObjects.RemoveAt(i);
				return;
			}
		}

		// This is reached only when the leaving body was not queued, because a match returns
		// first.
		if (shooting)
		{
			audioScript.StopSound();
			audioScript.looping = false;
		}
	}


	public void Shoot(SpaceInvaderCannonObject shootObject)
	{
		if(shootObject.rigidBody!=null)
		{
			// spawn particles
			if(spawnParticles!=null)
			{
				Instantiate(spawnParticles, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y + 20, 0), this.gameObject.transform.rotation);
			}

			audioScript.StopSound();
			audioScript.looping = false;
			AudioSource.PlayClipAtPoint(cannonBoom, transform.position, 1 );	

			shootObject.rigidBody.velocity = new Vector3(0, 0, 0);
				// Example: mass 100 gives 80, and with shootForce 300 the body leaves at 220
				// upward; speed falls to 0 at mass 375 and rises again beyond that.
				float velo = shootObject.rigidBody.mass*0.8f;
				float shootForceCW = Mathf.Abs(velo-shootForce);

				shootObject.rigidBody.velocity = Vector3.up * shootForceCW;
			
		}
		
		// Remove matches the struct by value, so the copy passed in removes the entry with the
		// same body and entry time.
		shootObjects.Remove(shootObject);
	}
	
	
}
