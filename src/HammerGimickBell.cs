/*
 * Hides rewardPickup at start, then reveals it once pushCounter comes within 5 units of this
 * object. On reveal it sets the pickup's velocity to spawnVelocity and plays this object's audio,
 * with spawned limiting this to one reveal.
 */
using UnityEngine;

public class HammerGimickBell : MonoBehaviour {
	public GameObject pushCounter;
	public GameObject rewardPickup;
	public bool spawned = false;
	public Vector3 spawnVelocity = Vector3.zero;
	private float distance;
	
	// Use this for initialization
	void Start () 
	{
		Tools.DeActivateObjectAndChildren(rewardPickup);
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}


	void FixedUpdate()
	{
		distance = Vector3.Distance(pushCounter.transform.position, transform.position);
		if (distance < 5f && !spawned)
		{	
			Debug.Log("NAME: " +  transform.name);
			spawned = true;
			Tools.ActivateObjectAndChildren(rewardPickup);
			rewardPickup.rigidbody.velocity = spawnVelocity;
			audio.Play();
		}
	}
}
