/*
 * Shows ink being sucked in while the parent Pen's delete button is held. Each frame it keeps
 * emitting and pulls every particle toward gotoPos, and on release it stops emitting and clears
 * all particles. The Pen is looked up once in Start, so this object must be a child of one.
 */
using UnityEngine;
public class PenSuckParticles : MonoBehaviour
{
    private Particle[] particles;

    private Vector3[] stPos;

    public Vector3 gotoPos;

    public float speed;

    private Pen pen;

    private Vector3 oldGotoPos;


    private void Start()
    {
        pen = (Pen)transform.parent.GetComponent(typeof(Pen));
    }


    private void Update()
    {
        if (pen.IsDeleteButtonDown())
        {
            SuckInkEffect();
        }
        else
        {
            StopSuckEffect();
        }
    }

    private void SuckInkEffect()
    {
        particleEmitter.emit = true;
        particles = particleEmitter.particles;
        for (int i = 0; i < particles.Length; i++)
        {
            // speed is a per-frame fraction, so the pull depends on frame rate; with speed 0.1, a
            // particle 10 units away is 9 units away after one frame. Within 2 units its size is
            // set to 0 to hide it.
            particles[i].position = Vector3.Lerp(particles[i].position, gotoPos, speed);
            if (Vector3.Distance(particles[i].position, gotoPos) < 2f)
            {
                particles[i].size = 0f;
            }
        }
        oldGotoPos = transform.parent.transform.position;
        particleEmitter.particles = particles;
    }


    private void StopSuckEffect()
    {
        particleEmitter.emit = false;
        particleEmitter.ClearParticles();
    }
}
