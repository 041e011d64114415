/*
 * Turns off collisions and gravity at start. Each physics step then destroys one
 * ConfigurableJoint, and once none is left it removes the Rigidbody and this component.
 */
using UnityEngine;

public class RemoveRigidbody : MonoBehaviour {

    void Start() {
        rigidbody.detectCollisions = false;
        rigidbody.useGravity = false;
    }

    void FixedUpdate() {
        if(gameObject.GetComponent(typeof(ConfigurableJoint)) == null)
        {
            Destroy(rigidbody);
            Destroy(this);
        }
        else
        {
            Destroy(gameObject.GetComponent(typeof(ConfigurableJoint)));
        }
    }
}
