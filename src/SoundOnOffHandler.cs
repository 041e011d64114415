/*
 * Each frame, for the music type, makes its sources ignore listener volume and sets their volume
 * to 0 or 1 from the saved background-music setting; the effects type changes nothing here.
 */
using UnityEngine;

public class SoundOnOffHandler : MonoBehaviour {
		
	public AudioSource[] audioSources;

	public enum Type {music, effects};
	public Type type;
	
	void Start() {
		// An empty array falls back to this object's own AudioSource.
		if (audioSources.Length == 0){
			audioSources = new AudioSource[]{audio};
		}
	}
	
	
	void Update () {
		switch(type){
		
		case Type.music:
			foreach (AudioSource source in audioSources){
				source.ignoreListenerVolume = true;
			}
			
			if(!SaveHandler.Instance.backgroundMusic)
			{
				foreach (AudioSource source in audioSources){
					source.volume = 0;
				}
				
			} else {
				foreach (AudioSource source in audioSources){
					source.volume = 1;
				}
			}
			break;
		}
	}
}
