/*
 * Adds effects when the player object, GameHandler.instance.max, collides with this object. It
 * stores a spot near that object and asks Tools.Invoke to run spawnParticles after 0.2 seconds. It
 * also builds a new "collapse sound" object carrying an AudioSource, an Audio script and an
 * EmitEffectSound component.
 */
using UnityEngine;


public class CollapsingBridgeEfx : MonoBehaviour
{
    public AudioClip sound;
    public GameObject particleSystem;

    private Vector3 particlePos;


    // Use this for initialization
    private void Start()
    {
    }


    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject == GameHandler.instance.max)
        {
            // The spot is 15 right of and 10 below the colliding object. It is kept in a field
            // because spawnParticles runs later and takes no arguments.
            particlePos = new Vector3(col.transform.position.x + 15, col.transform.position.y - 10, col.transform.position.z);

            Tools.Invoke("spawnParticles", 0.2f, gameObject);


            GameObject newObject = new GameObject("collapse sound");
            newObject.transform.position = col.transform.position;
            AudioSource aud1 = (AudioSource) newObject.AddComponent(typeof (AudioSource));
            Audio audio1 = (Audio) newObject.AddComponent(typeof (Audio));

            aud1.clip = sound;
            aud1.playOnAwake = false;
            aud1.loop = false;

            audio1.volume = 0.4f;
            audio1.autoPlay = false;
            audio1.externalControl = true;
            audio1.looping = false;

            newObject.AddComponent(typeof (EmitEffectSound));
        }
    }


    public void spawnParticles()
    {
        Instantiate(particleSystem, particlePos, Quaternion.identity);
    }
}
