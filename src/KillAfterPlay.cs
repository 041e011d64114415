/*
 * Destroys its GameObject once its audio has played and then stopped.
 */
using UnityEngine;

public class KillAfterPlay : MonoBehaviour {

	bool hasPlayed;

	void Update () {
		if(!audio.isPlaying && hasPlayed){
			GameObject.Destroy(gameObject);
		}
		if(audio.isPlaying){
			hasPlayed = true;
		}
	}
}
