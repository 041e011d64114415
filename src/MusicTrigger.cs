/*
 * When the object named "Max" enters this trigger, finds the MusicLooper under "soundController"
 * and requests loop area LoopArea with this trigger's layer flags; the looper switches on its next
 * fitting measure.
 */
using UnityEngine;

public class MusicTrigger : MonoBehaviour
{
	public int LoopArea;
	public bool basOn = true;
	public bool trommeOn = true;
	public bool mid1On = true;
	public bool melodiOn = true;

	void OnTriggerEnter (Collider collider)
	{
		if (collider.gameObject.name == "Max")
		{
			MusicLooper musicLooper = (MusicLooper)GameObject.Find("soundController").GetComponentInChildren(typeof(MusicLooper));
			musicLooper.tempLoopArea = this.LoopArea;
			musicLooper.mid1Play = mid1On;
			musicLooper.melodiPlay = melodiOn;
			musicLooper.trommePlay = trommeOn;
			musicLooper.basPlay = basOn;
		}
	}

	public void OnDrawGizmos ()
	{
		Gizmos.DrawIcon (transform.position, "soundchanger.tif");
	}
}
