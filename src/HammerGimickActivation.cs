/*
 * Spawns the optional particle effects and launches pushCounter upward when a collision's summed
 * impact force exceeds force.
 */
using UnityEngine;

public class HammerGimickActivation : MonoBehaviour {
	public float force;
	public GameObject pushCounter;
	public GameObject particleSystem;
	public GameObject dustParticleSystem;
	private Vector3 pushForce;
	private GameObject particleSys;
	private GameObject particleSysDust;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	void OnCollisionEnter(Collision col)
	{
		//When platform is breaking	
		if (col.impactForceSum.magnitude > force)
		{
			 
			if(particleSystem != null)
			{
				Instantiate(particleSystem, transform.position, transform.rotation);
			}
			if(dustParticleSystem != null)
			{
				Instantiate(dustParticleSystem, transform.position, transform.rotation);
			}
			// The launch speed is twice the impact magnitude: impact 40 sets pushCounter's
			// velocity to (0, 80, 0) and replaces whatever it had.
			pushForce = new Vector3(0, (col.impactForceSum.magnitude*2), 0);
			pushCounter.rigidbody.velocity = pushForce;
		}	
	}


}
