/*
 * Spawns the pickup's particle and dust effects when the max touches it, through either a trigger
 * or a solid collision. Either prefab may be left empty, and it is then skipped.
 */
using System;
using UnityEngine;
public class PickupParticleScript : MonoBehaviour
{
    public GameObject particleSystem;

    public GameObject dustParticleSystem;


    private void Start()
    {
        // pickupMade is shared on GameHandler, so only the first of these scripts to start while
        // it is false runs this block. That block creates one copy of each effect and destroys it
        // again, and the copies are removed at the end of the frame.
        if (!GameHandler.instance.pickupMade)
        {
            GameHandler.instance.pickupMade = true;
            if (particleSystem != null)
            {
                GameObject particles = (GameObject)UnityEngine.Object.Instantiate(particleSystem, transform.position, transform.rotation);
                UnityEngine.Object.Destroy(particles);
            }
            if (dustParticleSystem != null)
            {
                GameObject dust = (GameObject)UnityEngine.Object.Instantiate(dustParticleSystem, transform.position, transform.rotation);
                UnityEngine.Object.Destroy(dust);
            }
        }
    }


    /// <summary>
    /// Gives the same effects as OnCollisionEnter, for pickups whose collider is a trigger; the
    /// pickup itself is left in place.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == GameHandler.instance.max)
        {
            if (particleSystem != null)
            {
                UnityEngine.Object.Instantiate(particleSystem, transform.position, transform.rotation);
            }
            if (dustParticleSystem != null)
            {
                UnityEngine.Object.Instantiate(dustParticleSystem, transform.position, transform.rotation);
            }
        }
    }


    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject == GameHandler.instance.max)
        {
            if (particleSystem != null)
            {
                UnityEngine.Object.Instantiate(particleSystem, transform.position, transform.rotation);
            }
            if (dustParticleSystem != null)
            {
                UnityEngine.Object.Instantiate(dustParticleSystem, transform.position, transform.rotation);
            }
        }
    }
}
