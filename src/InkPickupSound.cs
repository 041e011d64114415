/*
 * When an object with a Max component touches this one, spawns a separate effect object at that
 * position, carrying EmitEffectSound and the pickup clip.
 */
using UnityEngine;

public class InkPickupSound : MonoBehaviour {
	
	public AudioClip pickupSoundClip;
	
	void OnCollisionEnter(Collision other) {

		if(other.gameObject.GetComponent(typeof(Max))!=null) {
			
			GameObject tmpGo=new GameObject("inkpickupSoundEffect");
			EmitEffectSound tempEmit=(EmitEffectSound) tmpGo.AddComponent("EmitEffectSound");
			tempEmit.audio.clip = pickupSoundClip;
			tempEmit.audio.playOnAwake = false;
			
			tmpGo.transform.position = other.gameObject.transform.position;
		}
	}
}
