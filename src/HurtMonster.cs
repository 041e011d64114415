/*
 * Checks each collision for a TheMonster component on the other object.
 */
using UnityEngine;

public class HurtMonster : MonoBehaviour {
	
	void Start () {
	}

	void OnCollisionEnter (Collision col){
		if (col.gameObject.GetComponent(typeof(TheMonster)) != null){
		}
	}
}
