/*
 * When GameHandler.instance.max enters, hands the MusicLooperWii under "soundController" the next
 * and secondary loop clips and increments tempLoopArea; does nothing while no Metronom instance
 * exists.
 */
using UnityEngine;

public class MusicTriggerWii : MonoBehaviour {
	public AudioClip changeToLoop;
	public AudioClip secondaryLoop;
	
	void OnTriggerEnter (Collider collider){
		
		// prevent error if no music loop exsists
		if(Metronom.getInstance() == null){return;}
		
		if (collider.gameObject == GameHandler.instance.max)
		{
			MusicLooperWii musicLooper = (MusicLooperWii)GameObject.Find("soundController").GetComponentInChildren(typeof(MusicLooperWii));
			musicLooper.tempMusicLoop = this.changeToLoop;
			musicLooper.secondaryMusicLoop = this.secondaryLoop;
			musicLooper.tempLoopArea ++;
		}
	}

	public void OnDrawGizmos ()
	{
		Gizmos.DrawIcon (transform.position, "soundchanger.tif");
	}
}
