/*
 * Pushes each rigidbody staying in this trigger along this object's right axis with force power.
 */
using UnityEngine;


public class Speedup : MonoBehaviour
{
	
	public float power;
	
	void OnTriggerStay( Collider coll)
    {	
		if (coll.rigidbody){
			coll.rigidbody.AddForce(transform.right * power);
		}
	}
}
