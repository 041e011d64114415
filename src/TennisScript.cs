using UnityEngine;

/// <summary>
/// Flings any non-kinematic body entering the trigger to the left at speed 300.
/// </summary>
public class TennisScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnTriggerEnter(Collider other){
		
		
		if(other.rigidbody != null && other.rigidbody.isKinematic == false){
				Debug.Log("SHOOT");
				other.rigidbody.velocity = Vector3.left * 300;
				
		}
		
	}
}
