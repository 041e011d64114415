/*
 * One-shot effect that waits for the next change of Metronom's beatSub8Counter. It then plays once
 * through the Audio script on the same object and destroys the object after 1.5 times the clip
 * length. played keeps it from triggering more than once.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class EmitEffectSound : MonoBehaviour {

	private int oldBeatSub8;
	public bool played;
	private Audio audioScript;
	
	void Start () {
		audioScript = (Audio)gameObject.GetComponent(typeof(Audio));
		oldBeatSub8 = Metronom.getInstance().beatSub8Counter;
	}
	
	private void inkPickupSound(){ 
		if(audioScript == null) {
			return;
		}
		if(Metronom.getInstance()) {
			int beatSub8;
			beatSub8 = Metronom.getInstance().beatSub8Counter;
	
			if (oldBeatSub8 != beatSub8 && !played) {
				played = true;
				audioScript.PlaySound();
				audioScript.looping = false;
				Tools.Invoke("WaitAndDestroy", base.audio.clip.length * 1.5f, this.gameObject);
			} 
	
			oldBeatSub8=beatSub8;
		}
	}

	public void WaitAndDestroy() {
		Destroy(this.gameObject);
	}

    void OnDisable()
    {
        StopAllCoroutines();
    }
	
	void Update () {

		inkPickupSound();
	}
}
