/*
 * Sets the body's velocity to 100 straight up once, when it starts.
 */
using UnityEngine;

public class Shootup : MonoBehaviour {

    void Start(){
        rigidbody.velocity = new Vector3(0,100,0);
    }
}
