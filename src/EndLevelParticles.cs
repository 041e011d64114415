/*
 * Starts with emission off, asks Tools.Invoke for emitParticles after waitTime once the object is
 * active, then turns emission on and may play the sound.
 */
using UnityEngine;

public class EndLevelParticles : MonoBehaviour
{
    public bool playSound = false;
    private bool soundPlayed = false;
    public float waitTime = 3f;

    void Start()
    {
        this.particleEmitter.emit = false;
    }

    void Update()
    {
        // This condition stays true every frame until emitParticles sets emit.
        if (this.gameObject.active && !this.particleEmitter.emit)
        {
            Tools.Invoke("emitParticles", this.waitTime, this.gameObject);
        }
    }

    public void emitParticles()
    {
        this.particleEmitter.emit = true;
        // soundPlayed blocks a replay on later calls after the clip ends.
        if (this.playSound && !this.audio.isPlaying && !soundPlayed)
        {
            this.audio.Play();
            this.soundPlayed = true;
        }
    }

}
