/*
 * Singleton that holds mixer levels and a linear music fade worked out on demand. startFade
 * records a start value, a change and a real-time window, and getVolume interpolates at the
 * current real time. Update reads the save settings each frame, setting MusicLvl to 0 or 1 and
 * setting the global listener volume to 0 when mute is on.
 */
using UnityEngine;

public class AudioMixer : MonoBehaviour {
	public static AudioMixer instance;

	public float EfxLvl = 1.0f;
	public float MusicLvl = 0.7f;
	public float MasterLvl = 1.0F;
	public bool run = true;
	
	// Fade
	float valueStart;
	float valueInterval;
	float value;
	float timeStart;
	float timeInterval;
	private float oldMusicLvl;
	public bool noMusic;
	void Awake () 
	{
		instance = this;
		MusicLvl = 0.8f;
		if(noMusic)
			MusicLvl = 0;
		Instance.startFade(0.0f, MusicLvl, 0.01f);
	}
	
	void Update () 
	{
		noMusic = !SaveHandler.Instance.backgroundMusic;
		
		if(noMusic) {
			MusicLvl = 0;
		} else {
			MusicLvl = 1;
		}

		if(SaveHandler.Instance.mute) {
			AudioListener.volume = 0;	
		} else {
			AudioListener.volume = 1.0f;
		}
	}
	
	public static AudioMixer Instance //SingleTone Funktion
	{
		get
		{
			return instance;
		}
	}
	
	public void startFade(float _startValue, float _endValue, float _time)
	{
		if(noMusic) return;

		valueStart = _startValue;
		valueInterval = _endValue - _startValue;
		
		timeStart = Time.realtimeSinceStartup;
		timeInterval = _time;

	}
	
	public float getVolume()
	{
		if(noMusic) return 0;

	    if(Time.realtimeSinceStartup>timeStart+timeInterval)
	        return valueStart + valueInterval;

		// Example: a fade from 0 to 0.8 over 2 s, read 0.5 s in, gives 0 + 0.8 * 0.5 / 2 = 0.2.
		return valueStart + valueInterval * (Time.realtimeSinceStartup - timeStart) / timeInterval;
	}
}
