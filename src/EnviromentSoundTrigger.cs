/*
 * Fades a zone's ambience clip in while GameHandler.instance.max is inside this trigger, and out
 * after it leaves, using the ambience2 and ambience3 sources. The trigger's own AudioSource only
 * supplies the clip and is stopped in Start. Entering asks AudioMixer for a music fade to 0.7, and
 * leaving fades back.
 */
using UnityEngine;

public class EnviromentSoundTrigger : MonoBehaviour 
{
	public float soundVolume;

	public GameObject ambiencePlayer2;
	public GameObject ambiencePlayer3;

	/// <summary>
	/// Two ambience slots. A new trigger takes slot 0 if it is empty and otherwise overwrites slot
	/// 1; a trigger whose slot still holds its clip keeps that slot.
	/// </summary>
	private AudioSource[] audioSources = new AudioSource[2];

	private float actSoundVol = 0.01f;
	private int activeClip = -1;

	public bool active;

	private void Start() {
		ambiencePlayer2 = GameObject.Find("ambience2");
		ambiencePlayer3 = GameObject.Find("ambience3");

		if(ambiencePlayer2 == null || ambiencePlayer3 == null) {
			return;
		}

		audioSources[0] = ambiencePlayer2.audio;
		audioSources[1] = ambiencePlayer3.audio;
		
		for(int i = 0; i < audioSources.Length; i++) {
			audioSources[i].volume = 0;
			audioSources[i].loop = true;
		}
		
		base.audio.playOnAwake = false;
		base.audio.Stop();
	}

	private void Update() {
		if(!active || activeClip == -1) {
			return;
		}

		// The slot is freed only when the target is 0 and the volume has reached it. Clearing the
		// clip lets the next trigger take slot 0 again.
		if(audioSources[activeClip].volume <= 0 && actSoundVol == 0) {
			audioSources[activeClip].Stop();
			audioSources[activeClip].clip = null;
			active = false;
			return;
		}

		if(audioSources[activeClip].volume < actSoundVol) {
			// Volume rises 0.01 per frame and falls 0.03, so a fade-out from 0.5 reaches 0 after
			// 17 frames.
			audioSources[activeClip].volume += 0.01f;
		}

		if(audioSources[activeClip].volume > actSoundVol) {
			audioSources[activeClip].volume -= 0.03f;
		}
	}

	void OnTriggerEnter(Collider collider){ 
		if(SaveHandler.Instance.mute) {
			return;
		}
		if(collider.gameObject == GameHandler.instance.max){
			active = true;
			
			if(activeClip != -1 && audioSources[activeClip].clip == base.audio.clip) {
				// Back in before the fade-out freed its slot: that slot fades in again.
			} else if(audioSources[0].clip == null) {
				audioSources[0].clip = base.audio.clip;
				activeClip = 0;
			} else {
				audioSources[1].clip = base.audio.clip;
				activeClip = 1;
			}
			
			if(!audioSources[activeClip].audio.isPlaying && audioSources[activeClip].clip != null) {
				audioSources[activeClip].Play();
			}
			
			// The target is soundVolume plus 0.2, so 0.3 gives 0.5.
			actSoundVol = soundVolume + 0.2f;
			AudioMixer.Instance.startFade(AudioMixer.Instance.MusicLvl, 0.7f, 0.5f);
		}
	}
	
	void OnTriggerExit(Collider collider) {
		if(collider.gameObject == GameHandler.instance.max) {
			actSoundVol = 0.0f;
			AudioMixer.Instance.startFade(0.7f, AudioMixer.Instance.MusicLvl, 0.5f);
		}
	}

	public void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "soundchanger.tif");
	}

}
