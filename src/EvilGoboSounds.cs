/*
 * Voices an enemy from Enemy.state: a looping walk clip, a random one-shot yell on becoming
 * protected, and a death clip at its position just before the object is destroyed. The mode string
 * starts each live clip only on the change into a state, and only while in game and not frozen.
 */
using UnityEngine;

public class EvilGoboSounds : MonoBehaviour {

	string mode = "LOOKING";
		
	public AudioClip[] goboYell = new AudioClip[5];
	public AudioClip goboWalk;
	public AudioClip goboDie;

	private Enemy enemy;
	private Audio audioScript;

	void Start () {
		enemy = (Enemy)gameObject.GetComponent(typeof(Enemy));
		audioScript = (Audio)GetComponent(typeof(Audio));
	}

	void Update () 
	{
		if(GameHandler.instance == null) {
			return;
		}
	
		if(enemy.state == Enemy.States.DEAD) 
		{
			mode = "DEAD";
			AudioSource.PlayClipAtPoint(goboDie, this.transform.position, 1.0F);
			Destroy(this.transform.gameObject);
		}

		if(enemy.state == Enemy.States.WALKING &&
		mode!="WALKING" && 
		GameHandler.instance.inGame && 
		!GameHandler.instance.freezeMode) {
			mode = "WALKING";
			audio.clip = goboWalk;
			audioScript.looping = true;
			audioScript.PlaySound();
		}
		
		if(enemy.state == Enemy.States.PROTECTED &&
		mode!="LOOKING" && 
		GameHandler.instance.inGame && 
		!GameHandler.instance.freezeMode) {
			mode = "LOOKING";
			audio.clip = goboYell[UnityEngine.Random.Range(0, goboYell.Length)];
			audioScript.looping = false;
			audioScript.PlaySound();
		}
	}
}
