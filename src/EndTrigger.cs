/*
 * Completes the level when the player object enters this trigger by calling LevelComplete and
 * playing the optional end sound; the editor shows a flag icon here.
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour {
	public AudioClip endLevelSound;
	public bool level15 = false;

	// Use this for initialization
	void Start () 
	{
	}
	
	public void OnTriggerEnter (Collider luckyBastard)
	{
		
		if (luckyBastard.gameObject == GameHandler.instance.max)
		{
			GameHandler.instance.maxScript.LevelComplete();
			if (endLevelSound != null)
			{
				Tools.PlaySoundEffectAt(endLevelSound, transform.position);
			}		
		}
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Checkered Flag Icon.tif");
	}
}
