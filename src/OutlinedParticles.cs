/*
 * Draws particles with an outline. Each LateUpdate, this emitter's particles are written to a
 * second emitter on particleFill, which draws them slightly smaller in fillColor over this
 * emitter's outlineColor. Both sets take their positions from this emitter, and the fill emitter's
 * own particles are replaced every frame.
 */
using UnityEngine;
public class OutlinedParticles : MonoBehaviour
{
    private Particle[] fillParticles;

    private Particle[] outlineParticles;

    public Color outlineColor;

    public Color fillColor;

    public GameObject particleFill;

    public float energyDivider = 0.5f;

    public float sizeInc = 0.5f;

    public float sizeDec = 0.5f;

    public bool useMaxVelocity;

    private Vector3 pushVel;

    public float outlineWidth;


    private void Start()
    {
        if (useMaxVelocity)
        {
            // Both emitters get the max's velocity with x negated, scaled by 1.2; a velocity of
            // (10, 5) gives (-12, 6).
            pushVel = new Vector3(GameHandler.instance.max.transform.rigidbody.velocity.x * -1f, GameHandler.instance.max.transform.rigidbody.velocity.y, 0f);
            particleEmitter.localVelocity = pushVel * 1.2f;
            particleFill.particleEmitter.localVelocity = pushVel * 1.2f;
        }
    }


    private void LateUpdate()
    {
        if (Time.timeScale == 0f)
        {
            return;
        }
        fillParticles = particleEmitter.particles;
        outlineParticles = particleEmitter.particles;
        for (int i = 0; i < fillParticles.Length; i++)
        {
            outlineParticles[i].color = outlineColor;
            fillParticles[i].color = fillColor;
            // Particles with energy above energyDivider grow by sizeInc each frame, and those
            // below it shrink by sizeDec; a particle exactly at the divider keeps its size.
            if (outlineParticles[i].energy > energyDivider)
            {
                outlineParticles[i].size += sizeInc;
            }
            if (outlineParticles[i].energy < energyDivider)
            {
                outlineParticles[i].size -= sizeDec;
            }
            fillParticles[i].size = outlineParticles[i].size - outlineWidth;
            // Once the outline has shrunk away, zero energy ends the particle in both emitters
            // together.
            if (outlineParticles[i].size <= 0f)
            {
                outlineParticles[i].energy = 0f;
                fillParticles[i].energy = 0f;
            }
        }
        particleFill.particleEmitter.particles = fillParticles;
        particleEmitter.particles = outlineParticles;
    }
}
