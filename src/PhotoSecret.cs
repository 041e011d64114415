/*
 * Reveals secret and launches it upward at 50 once Max stands idle on the ground inside this
 * trigger for longer than delay. A flash is spawned at Max and a sound plays here.
 */
using UnityEngine;

public class PhotoSecret : MonoBehaviour {
	public GameObject secret;
	public GameObject secretParticles;
	public GameObject flash;
	public AudioClip sound;
	public int delay = 70;
	
	// Use this for initialization
	void Start () 
	{
		Tools.DeActivateObjectAndChildren(secret);
	}
	

	void OnTriggerStay(Collider other)
	{

		if(other.gameObject == GameHandler.instance.max && GameHandler.instance.maxScript.state.subState == MaxStates.SubStates.ON_GROUND_IDLE && GameHandler.instance.maxScript.state.subStateDuration>delay)
		{
			Instantiate(flash, GameHandler.instance.max.transform.position, Quaternion.AngleAxis(180,Vector3.up));
			Tools.MakeSoundObject(transform.position, sound, 150);
			Tools.ActivateObjectAndChildren(secret);
			secret.rigidbody.velocity = new Vector3(0, 50, 0);
			// Removing only this component stops the reveal from repeating.
			Destroy(this);
		}
	}
}
