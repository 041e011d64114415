using UnityEngine;


/// <summary>
/// A projectile that whistles at high speed and explodes on contact after a grace time.
/// </summary>
public class CannonBall : MonoBehaviour
{
    /// <summary>
    /// leave null if no explosion
    /// </summary>
    public GameObject explosion;

    /// <summary>
    /// leave null if no explosion
    /// </summary>
    public AudioClip explosionSound;

    /// <summary>
    /// the amount of time for after spawning that the ball can't collide with anything (so it doesn't explode inside the cannon)
    /// </summary>
    public float fuseTime = 0;


    private float startTime;

    public void Start()
    {
        // Real time, so the grace period ignores timeScale.
        startTime = Time.realtimeSinceStartup;
    }


    private void Update()
    {
        // The whistle starts only above 100 units/s and is not restarted while it plays.
        if (transform.rigidbody.velocity.magnitude > 100 && !audio.isPlaying)
        {
            audio.Play();
        }
    }


    public void OnCollisionEnter(Collision col)
    {
        // Contacts within fuseTime are ignored and the ball survives. After that, any contact
        // explodes it where it is.
        if (Time.realtimeSinceStartup - startTime > fuseTime)
        {
            Tools.PlaySoundEffectAt(explosionSound, transform.position);
            if (explosion != null)
            {
                Instantiate(explosion, transform.position, Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }
}
