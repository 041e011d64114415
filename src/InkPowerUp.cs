/*
 * Ink pickup: when max touches it, it destroys itself, adds amount of ink to the pen and plays its
 * sound. Without a Rigidbody its collider becomes a trigger handled by OnTriggerEnter. With one it
 * may start asleep and is collected in OnCollisionEnter.
 */
using UnityEngine;
[RequireComponent(typeof(Collider))]
public class InkPowerUp : MonoBehaviour {
    /// <summary>
    /// Destroy is deferred, so this flag stops a second contact in the same frame from granting ink
    /// again.
    /// </summary>
    public bool hasBeenTriggered;
    public float amount = 1f;
    public bool startSleeping=true;
    public AudioClip sound;
    Pen pen;

	// Use this for initialization
	void Start ()
	{
        if (rigidbody == null)
        {
            collider.isTrigger = true;
        }
        else if(startSleeping)
	    {
            rigidbody.Sleep();
	    }
        pen = GameHandler.instance.penScript;
	}
    void OnTriggerEnter(Collider other)
    {
        if (pen != null && other.gameObject == GameHandler.instance.max && !hasBeenTriggered)
        {
            Destroy(gameObject);
            pen.ReplenishInkFromPickup(amount,true);
        	hasBeenTriggered = true;
		    Tools.MakeSoundObject(transform.position, sound, 200);
        }
    }
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject == GameHandler.instance.max && !hasBeenTriggered)
        {
            Destroy(gameObject);
            pen.ReplenishInkFromPickup(amount, true);
  
            hasBeenTriggered = true;
            Tools.MakeSoundObject(transform.position, sound, 200);
        }
    }
}
