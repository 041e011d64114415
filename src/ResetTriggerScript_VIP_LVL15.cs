/*
 * Calls OnReset on gooToReset whenever Max enters this trigger.
 */
using UnityEngine;

public class ResetTriggerScript_VIP_LVL15 : MonoBehaviour {
	public LerpBoDoorScript gooToReset;
	void OnTriggerEnter(Collider other){
		if(other.gameObject==GameHandler.instance.max.gameObject){
			gooToReset.OnReset();
		}
	}
}
