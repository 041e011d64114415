/*
 * Plays one random yell each time the Friend is in EXPLAINING. wait blocks repeats until the state
 * changes, OnEnable runs or PlayASound clears it.
 */
using UnityEngine;

public class GoodGoboSounds : MonoBehaviour {
	
	string mode = "walk";

	public AudioClip[] goboYell = new AudioClip[5];
	public AudioClip goboWalk;
	private Friend friend;
	private Audio audioScript;

	bool wait = false;

	void Start () {
		audioScript = (Audio)GetComponent(typeof(Audio));
		friend = (Friend)gameObject.GetComponent(typeof(Friend));
	}

	void OnEnable() {
		wait = false;
	}
	
	void Update () {

		if(friend.state == Friend.States.EXPLAINING && !wait)
		{
			audio.clip = goboYell[UnityEngine.Random.Range(0, goboYell.Length)];
			audioScript.PlaySound();
			wait = true;
		}

		if(friend.state != Friend.States.EXPLAINING) {
			wait = false;
		}
	}

	public void PlayASound()
	{
		wait = false;
	}
}
