/*
 * Each frame pulls every particle of this emitter toward gotoPos by the fraction speed; unlike
 * PenSuckParticles, it always runs and never hides particles.
 */
using UnityEngine;
public class SuckParticles : MonoBehaviour
{
    private Particle[] particles;

    private Vector3[] stPos;

    public Vector3 gotoPos;

    public float speed;


    private void Start()
    {
    }


    private void Update()
    {
        particles = particleEmitter.particles;
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].position = Vector3.Lerp(particles[i].position, gotoPos, speed);
        }
        particleEmitter.particles = particles;
    }
}
