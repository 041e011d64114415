/*
 * Cues three outro effects from this object's camera animation time, each inside a short window
 * and only while no effect is playing. The object's existing AudioSource is destroyed whenever
 * SaveHandler exists. A new effect source is added unless background music is off, and in that
 * case Update does nothing.
 */
using UnityEngine;

public class OutroSounds : MonoBehaviour {
	
	public AudioClip maxPew;
	public AudioClip monsterLaugh;
	public AudioClip zoomOut;
	public OutroHandler oh;

	private float startTime;
	public AudioClip loopAfterOutroMusic;

	private AnimationState cameraFly;
	private AudioSource efxSound;
	private bool atLeastSecondUpdate;
	private bool noSound;

	void Start () {
		startTime = Time.realtimeSinceStartup;
		
		if(SaveHandler.Instance != null) { 
			noSound = !SaveHandler.Instance.backgroundMusic;
			Destroy(gameObject.audio);
		}

		if(!noSound) {
			efxSound = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
			efxSound.playOnAwake = false;
		}

		cameraFly = animation["Take 001"];
	}

	void Update () {
		if(noSound) return;

		if(cameraFly.time > 2.5f && cameraFly.time < 3.0f && !efxSound.isPlaying)
		{
			efxSound.clip = maxPew;
			efxSound.Play();
		}
		if(cameraFly.time > 6.2f && cameraFly.time < 6.5f && !efxSound.isPlaying)
		{
			efxSound.clip = monsterLaugh;
			efxSound.Play();
		}
		if(cameraFly.time > 8.0f && cameraFly.time < 9.0f && !efxSound.isPlaying)
		{
			efxSound.clip = zoomOut;
			efxSound.Play();
		}

		atLeastSecondUpdate = true;
	}
}
