/*
 * Builds three looping AudioSource children, ambience1 to ambience3, at this object's position.
 * Only ambience1 gets ambienceClip and ambienceVol. The other two start without a clip and never
 * play on awake, until EnviromentSoundTrigger finds them by name and fills them.
 */
using UnityEngine;

public class AmbiencePlayer : MonoBehaviour {
	
	public AudioClip ambienceClip;
	public float ambienceVol = 0.8f;
	
	void Awake() {
		GameObject go1 = new GameObject("ambience1");
		go1.transform.parent = transform;
		go1.transform.localPosition = new Vector3(0,0,0);
		go1.AddComponent("AudioSource");
		go1.audio.clip = ambienceClip;
		go1.audio.loop = true;
		go1.audio.volume = ambienceVol;
		
		GameObject go2 = new GameObject("ambience2");
		go2.transform.parent = transform;
		go2.transform.localPosition = new Vector3(0,0,0);
		go2.AddComponent("AudioSource");
		go2.audio.loop = true;
		go2.audio.playOnAwake = false;
		
		GameObject go3 = new GameObject("ambience3");
		go3.transform.parent = transform;
		go3.transform.localPosition = new Vector3(0,0,0);
		go3.AddComponent("AudioSource");
		go3.audio.loop = true;
		go3.audio.playOnAwake = false;
	}
}
