/*
 * Changes the velocity of the GameHandler's max object when it enters this trigger, replacing it
 * or scaling it per axis, optionally once until re-armed.
 */
using UnityEngine;

public class SpeedBump : MonoBehaviour {

    public bool oneTime = true;

    public bool changeToNewVector;
    public Vector3 newVector;
    public bool modifyOriginalVector;
    public Vector3 modVector;

    public bool resetWhenMaxDies;
    public bool alreadyUsed;

    public Vector3 origVector;

	// Use this for initialization
	void Start () {
        if (resetWhenMaxDies) { Message.Instance.Listen("maxDeath", this); }
	}

    /// <summary>
    /// Re-arms a one-time bump so it can fire again.
    /// </summary>
    public void HandleMaxSpawn() { if(oneTime) { alreadyUsed = false; } }

    void OnTriggerEnter(Collider other)
    {
        if (alreadyUsed && oneTime) { return; }

        if (other.gameObject != GameHandler.instance.max) { return; }

        origVector = other.rigidbody.velocity;

        if (changeToNewVector)
        {
            other.rigidbody.velocity = newVector;
        }

        if (modifyOriginalVector)
        {
            // Per-axis product, e.g. velocity (2,5,0) times modVector (1,0.5,1) gives (2,2.5,0);
            // it overwrites newVector and takes precedence over the replacement above.
            newVector = new Vector3(origVector.x * modVector.x, origVector.y * modVector.y, origVector.z * modVector.z);
            other.rigidbody.velocity = newVector;
        }

        if (oneTime) { alreadyUsed = true; }
    }
}
