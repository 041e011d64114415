/*
 * Makes kinematicGameObject's Rigidbody dynamic and wakes it when target enters, or
 * GameHandler.instance.max if no target is set. Later entries set the same state again, so the
 * change is one-way.
 */
using UnityEngine;

public class KinematicTriggerOneTime : MonoBehaviour {

	public GameObject target;
	public GameObject kinematicGameObject;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider victim)
	{
		if(victim.gameObject == target || (target == null && victim.gameObject == GameHandler.instance.max))
		{
			kinematicGameObject.rigidbody.isKinematic = false;
		    kinematicGameObject.rigidbody.WakeUp();
		}
	}
}
