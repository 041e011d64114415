using UnityEngine;

public class OnlyActiveWhenHorizontal : MonoBehaviour {

	// Use this for initialization
	void Start () {

        
	}
	
	// Update is called once per frame
	void Update () {
        // eulerAngles.z is in 0..360, so "> 350" covers small negative tilts. The object is solid
        // within 10° of 0° or 180° and is a pass-through trigger otherwise.
        if (transform.rotation.eulerAngles.z > 350 ||
            (transform.rotation.eulerAngles.z < 10 ||
            (transform.rotation.eulerAngles.z > 170 && transform.rotation.eulerAngles.z < 190)))
        {
            collider.isTrigger = false;
        }
        else
        {
           collider.isTrigger = true;
        }
	}
}
