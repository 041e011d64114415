using UnityEngine;

public class PulleySound : MonoBehaviour {
	
	Audio audioScript;
	Rigidbody parentRigid; 
	
	// Use this for initialization
	void Start () {
		// Placeholder; no sound behaviour runs here.
		Debug.Log("inplement PulleySound");

	}
	
	
	// Update is called once per frame
	void Update () {


		
	}
}
