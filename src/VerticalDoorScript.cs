/*
 * Slides this object's local y toward openPOS or closePOS each frame, depending on activated,
 * which OnActivate toggles.
 */
using UnityEngine;

public class VerticalDoorScript : MonoBehaviour {
	
	public float openPOS;
	public float closePOS;
	public bool activated;
	public float openSpeed = 5.0f;
	public float closeSpeed = 5.0f;
	
	public AudioClip doorSound;
	bool moving;
	
	// Use this for initialization
	void Start () {
		
		Tools.AddSound(this.gameObject, doorSound, true, false, 0.6f, 200);
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(activated){
			
			
			
			if(!audio.isPlaying && moving){
					audio.Play();
				}
			
			if(Mathf.Abs(transform.localPosition.y) >= Mathf.Abs(openPOS)-1 ){
				audio.Stop();
				moving = false;
			}
			// Lerp by deltaTime*openSpeed covers a fixed fraction of the remaining gap each frame
			// (5 * 0.02 = 10%), so the door slows as it nears. Writing Vector3.up * y also sets
			// local x and z to 0.
			gameObject.transform.localPosition = Vector3.up * Mathf.Lerp(gameObject.transform.localPosition.y,openPOS, Time.deltaTime * openSpeed);
		}else{
			
			if(!audio.isPlaying && moving){
					audio.Play();
				}
			// The sound stops once the height is within 1 of the target's magnitude.
			if(Mathf.Abs(transform.localPosition.y) <= Mathf.Abs(closePOS)+1 ){
				audio.Stop();
				moving = false;
			}
			gameObject.transform.localPosition = Vector3.up * Mathf.Lerp(gameObject.transform.localPosition.y,closePOS, Time.deltaTime * closeSpeed);
		}
		
	}
	
	void OnActivate(){
		
		activated = !activated;
		moving= true;
		
	}
void OnActivateHorizontal(){
		
	}

}
