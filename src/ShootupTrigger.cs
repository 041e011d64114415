/*
 * Sets the vertical velocity of each non-kinematic body in this trigger to power, keeping its x
 * velocity and zeroing z. This happens on entry and again on every step the body stays.
 */
using UnityEngine;

public class ShootupTrigger : MonoBehaviour {
    
    public float power = 500f;
    
    void OnTriggerEnter(Collider col) {
        if(col.attachedRigidbody != null && col.attachedRigidbody.isKinematic == false) {
    
            col.attachedRigidbody.velocity = new Vector3(col.attachedRigidbody.velocity.x, power, 0);     
        }
    }
    void OnTriggerStay(Collider col) {
        if(col.attachedRigidbody != null && col.attachedRigidbody.isKinematic == false) {
            
            col.attachedRigidbody.velocity = new Vector3(col.attachedRigidbody.velocity.x, power, 0);
        }
    }
}
