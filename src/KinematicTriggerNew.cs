/*
 * Flips kinematicGameObject's kinematic flag each time target enters, or GameHandler.instance.max
 * enters when no target is set. It then wakes the body so that a sleeping body starts moving at
 * once.
 */
using UnityEngine;

public class KinematicTriggerNew : MonoBehaviour {

    public GameObject target;
    public GameObject kinematicGameObject;

    void OnTriggerEnter(Collider victim)
    {
        if (victim.gameObject == target || (target == null && victim.gameObject == GameHandler.instance.max))
        {
            kinematicGameObject.rigidbody.isKinematic = !kinematicGameObject.rigidbody.isKinematic;
            kinematicGameObject.rigidbody.WakeUp();
        }
    }
}
