/*
 * Counts the distinct chests, by ChestScript.id, that sit inside the trigger, playing
 * hitSounds[count] for each new one. When all three are present, Update plays hitSounds[3], brings
 * the eye patch back from 1000 units up and shows the secret pickup. It then sets chestsFound to
 * -1, which makes both trigger handlers return at once.
 */
using UnityEngine;

public class PirateHeadGimick : MonoBehaviour {

	public Transform eyePatch;
	
	Vector3 eyePos;
	
	public int chestsFound = 0;
	int[] chestArray = new int[3];
	
	public Transform secretPickup;
	
	public AudioClip[] hitSounds = new AudioClip[4];
	
	// Use this for initialization
	void Start () {
		eyePos = eyePatch.localPosition;
		eyePatch.localPosition = Vector3.up * 1000;
		secretPickup.GetChild(0).gameObject.active = false;
		secretPickup.gameObject.active = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(chestsFound == 3)
		{
			audio.clip = hitSounds[chestsFound];
			audio.Play ();
			
			Debug.Log("TADDA!!");
			
			eyePatch.localPosition = eyePos;
			secretPickup.GetChild(0).gameObject.active = true;
			secretPickup.gameObject.active = true;
			chestsFound = -1;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(chestsFound == -1)
			return;
	
		if(other.rigidbody == null)
			return;
		
		ChestScript chestScript = other.gameObject.GetComponent(typeof(ChestScript)) as ChestScript;
		
		if(chestScript == null)
			return;
		
		// chestArray marks each id once, so a chest that re-enters does not count twice; ids must
		// be 0 to 2 to index its three slots.
		if(chestArray[chestScript.id] == 0)
		{
			audio.clip = hitSounds[chestsFound];
			audio.Play ();
	
			chestArray[chestScript.id] = 1;
			
			chestsFound++;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(chestsFound == -1)
			return;
	
		if(other.rigidbody == null)
			return;
		
		ChestScript chestScript = other.gameObject.GetComponent(typeof(ChestScript)) as ChestScript;
		
		if(chestScript == null)
			return;
		
		if(chestArray[chestScript.id] != 0)
		{
			chestArray[chestScript.id] = 0;
			
			chestsFound--;
		}
	}
}
