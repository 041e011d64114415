/*
 * Slides a door along local X, easing toward openPOS or closePOS. Each OnActivateHorizontal
 * message flips the target and restarts the looping door sound, which stops near the goal.
 */
using UnityEngine;

public class HorizontalDoorScript : MonoBehaviour {
		
	public float openPOS;
	public float closePOS;
	
	public float openSpeed = 5;
	public float closeSpeed = 5;
	
	public bool activated = false;
	
	public AudioClip doorSound;
	
	bool moving = false;
	
	// Use this for initialization
	void Start () {
		
		Tools.AddSound(gameObject, doorSound, true, false, 0.6f, 200);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(activated)
		{
			if(!audio.isPlaying && moving) audio.Play();
			
			// Compares magnitudes with one unit of slack, because the Lerp only approaches the
			// target and never quite reaches it.
			if(Mathf.Abs(transform.localPosition.x) >= Mathf.Abs(openPOS)-1)
			{
				audio.Stop();
				moving = false;	
			}
			
			// Rebuilding the position from Vector3.right sets local Y and Z to zero every frame.
			gameObject.transform.localPosition = Vector3.right * Mathf.Lerp(gameObject.transform.localPosition.x, openPOS, Time.deltaTime * openSpeed);
		}
		else
		{
			if(!audio.isPlaying && moving) audio.Play();
			
			if(Mathf.Abs(transform.localPosition.x) <= Mathf.Abs(closePOS)+1)
			{
				audio.Stop();
				moving = false;	
			}
			
			gameObject.transform.localPosition = Vector3.right * Mathf.Lerp(gameObject.transform.localPosition.x, closePOS, Time.deltaTime * closeSpeed);
		}
		
	}
	
	void OnActivate()
	{
		
	}
	
	void OnActivateHorizontal()
	{
		activated = !activated;
		moving = true;
	}
	
	
}
