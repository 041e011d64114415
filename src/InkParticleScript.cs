/*
 * Spawns its particle and dust effects at this object's pose when the object
 * GameHandler.instance.max touches it, whether through a trigger or a solid collision.
 */
using UnityEngine;

public class InkParticleScript : MonoBehaviour {
	
#pragma warning disable 0649		
	public GameObject particleSystem;
#pragma warning restore 0649 
#pragma warning disable 0649		
	public GameObject dustParticleSystem;
#pragma warning restore 0649 
	public int minCollisionVelocity;
	
	// Use this for initialization
	void Start () {
			
	}
	
	void OnTriggerEnter(Collider other) {
		InkTaken(other.gameObject);
	}

	void OnCollisionEnter(Collision other) {
		InkTaken(other.gameObject);
	}

	
	/// <summary>
	/// Either prefab may be left unset; each one is spawned only when assigned.
	/// </summary>
	public void InkTaken(GameObject other){	
				if(other == GameHandler.instance.max){
					if(particleSystem != null){
						Instantiate(particleSystem,transform.position,transform.rotation);
					}
			
					if(dustParticleSystem != null){
						Instantiate(dustParticleSystem,transform.position,transform.rotation);
					}
				}
	}
}
