/*
 * Sends OnBtnUp to targetToActivate and plays a sound when a rigidbody object named as a tennis
 * ball clone enters this trigger.
 */
using UnityEngine;

public class TennisGoalScript : MonoBehaviour {
	public GameObject targetToActivate;
public AudioClip sound;	
	

	
	void OnTriggerEnter(Collider other){
		
		
		if(other.rigidbody != null){
			if(other.name == "obj_tennisBall(Clone)" ){
				Debug.Log("GOAL");
				targetToActivate.SendMessage("OnBtnUp", SendMessageOptions.RequireReceiver);
				Tools.MakeSoundObject(this.gameObject, this.transform.position, sound, 200);
				
			}
		}
		
	}
}
