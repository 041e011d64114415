/*
 * Calls FirstTimePan on parentGO's Volcano the first time GameHandler.instance.max enters this
 * trigger while that Volcano is active; entries while it is inactive leave it armed.
 */
using UnityEngine;

public class VolcanoTrigger : MonoBehaviour {

    public GameObject parentGO;

    private bool firstTime = true;

	void OnTriggerEnter(Collider other) {
        if (other.gameObject == GameHandler.instance.max && firstTime)
        {
            Volcano v = (Volcano)parentGO.GetComponent(typeof(Volcano));
            if (!v.active)
            {
                return;
            }
            v.FirstTimePan();
            firstTime = false;
        }
	}
}
