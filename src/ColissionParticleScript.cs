/*
 * Spawns an impact effect at every contact point of a fast enough collision, taking the pooled
 * particle from ObjectPool when one is set and otherwise instantiating the plain prefab.
 */
using UnityEngine;

public class ColissionParticleScript : MonoBehaviour {
	
	public GameObject particleSystem;
	public PoolableParticle particleSystemPoolable;
	public int minCollisionVelocity;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter(Collision collision) {
		// The threshold is compared with the squared speed, so a value of 25 means faster than 5.
		if(collision.relativeVelocity.sqrMagnitude > minCollisionVelocity){
		    foreach(ContactPoint contact in collision.contacts){
				if(particleSystem != null && particleSystemPoolable == null){
		        	Instantiate(particleSystem,contact.point,Quaternion.AngleAxis(180, Vector3.forward));
				}else if(particleSystemPoolable != null){
					ObjectPool.Instance.Draw(particleSystemPoolable, contact.point, Quaternion.AngleAxis(180, Vector3.forward));
				}
			}
		}
	}
}
