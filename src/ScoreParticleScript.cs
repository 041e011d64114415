/*
 * Spawns particleSystem at this object's position and rotation when the max enters its trigger or
 * collides with it. There is no null check, so the prefab must be assigned.
 */
using System;
using UnityEngine;
public class ScoreParticleScript : MonoBehaviour
{
    public GameObject particleSystem;

    public int minCollisionVelocity;


    private void Start()
    {
    }


    private void Update()
    {
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == GameHandler.instance.max)
        {
            UnityEngine.Object.Instantiate(particleSystem, transform.position, transform.rotation);
        }
    }


    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject == GameHandler.instance.max)
        {
            UnityEngine.Object.Instantiate(particleSystem, transform.position, transform.rotation);
        }
    }
}
