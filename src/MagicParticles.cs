/*
 * Trail effect on a legacy ParticleEmitter. AddParticle spaces yellow particles along the segment
 * just moved. Each frame, Update clears the emitter, drains each particle's energy by real time
 * elapsed, resizes and fades it, re-emits survivors and drops those at 0.1 energy or less.
 * particles and particlesEnergy are parallel lists that must stay index-aligned.
 */
using UnityEngine;
using System.Collections.Generic;

class MagicParticles : MonoBehaviour 
{
    public List<Particle> particles;
    public List<float> particlesEnergy;
    public ParticleEmitter emitter;
    /// <summary>
    /// Real time of the previous Update, so the fade goes on even when timeScale is zero.
    /// </summary>
    private float lastTime;

    public void Start()
    {
        particles = new List<Particle>();
        particlesEnergy = new List<float>();
    }
    public void Update()
    {
        emitter.ClearParticles();
        for (int i = 0; i < particles.Count; i++)
        {
            Particle p = particles[i];
            particlesEnergy[i] -= Time.realtimeSinceStartup - lastTime; 
            // Size rises and then falls around 0.2 remaining energy; as energy goes from 0.4 to
            // 0.1, the size goes from 0 up to about 5.9 at 0.2 and then back down to about
            // 3.4.
            float res = Mathf.Abs(particlesEnergy[i] - 0.2f);
            res = Mathf.Sin(((0.2f - res) / (0.2f)))*7;
            p.size = res;
            if (particlesEnergy[i] <= 0.1f)
            {
                // Both lists drop the same index and i steps back, so the next particle isn't
                // skipped.
                particles.RemoveAt(i);
                particlesEnergy.RemoveAt(i);
                i--;
            }
            else
            {
                Color c = p.color;
                // Alpha follows energy, so particles fade from 0.4 toward 0.1.
                c.a = particlesEnergy[i];
                p.color = c;
                particles[i] = p;
                emitter.Emit(particles[i].position,  particles[i].velocity, particles[i].size, particles[i].energy,  particles[i].color);
                
            }
        }
        lastTime = Time.realtimeSinceStartup;
    }

    public void AddParticle(Vector3 pos, Vector3 lastPos)
    {
        // Five particles per unit of distance; the loop runs for each whole i below the count. For
        // example, a distance of 0.5 gives 2.5, so three particles at pos, pos - 0.4·dir and pos -
        // 0.8·dir.
        float particleCount = (Vector3.Distance(pos, lastPos) * 5);

        Vector3 dir = pos - lastPos;
            for (int i = 0; i < particleCount; i++)
            {
                Particle newParticle = new Particle();


                newParticle.position = (pos - dir * (i / particleCount));


                newParticle.color = Color.yellow;

                
                newParticle.size = 3;
                particles.Add(newParticle);

                // Every particle starts at energy 0.4, which Update drains down to the 0.1 cutoff.
                particlesEnergy.Add(0.4f);

            }
    }
}
