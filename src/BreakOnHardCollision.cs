/*
 * Breaks the object after a hard hit. A collision whose summed impact force exceeds force hands
 * WaitAndDestroy to Tools.Invoke with deathTime; WaitAndDestroy spawns spawnParticles, if set, at
 * the object's pose and then destroys the object.
 */
using UnityEngine;

public class BreakOnHardCollision : MonoBehaviour {
	
	public float force;
	public float deathTime;


    public GameObject spawnParticles;
	
	void Start () {
	}
	
	void OnCollisionEnter (Collision col) {
	 
        if (col.impactForceSum.magnitude > force)
        {
            // WaitAndDestroy is named by a string here, so the compiler won't catch a rename of
            // that method.
            Tools.Invoke("WaitAndDestroy", deathTime, gameObject);
        }
	}

	
	void OnDisable(){
		StopAllCoroutines();

	}

	public void WaitAndDestroy(){
        if (spawnParticles != null)
        {
            Instantiate(spawnParticles, gameObject.transform.position, gameObject.transform.rotation);
        }
		Destroy(gameObject);    
	}
}
