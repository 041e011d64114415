using UnityEngine;

/// <summary>
/// Multi-target plate; an inactive target misses the edge, the others get it and the latch
/// follows the plate.
/// </summary>
public class VerticalButtonScript_Multi : MonoBehaviour {
	
	public GameObject[] activationTargets;
	public Transform targetButton;
	public AudioClip activateSound;
	
	public float activePOS;
	public bool active;
	public bool reverseOnOff;
	public bool useOnActivate;
	public bool useAlt;
	bool hasPlayed = false;
	
	// Use this for initialization
	void Start () {
	
		if(gameObject.audio == null){
			Tools.AddSound(this.gameObject, activateSound, false, false, 1.0f, 250);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// An empty target list disables the plate.
		if(activationTargets.Length < 1){
			return;
		}
		
		
		//DO NORMAL STUFF
		if(targetButton.localPosition.y <= activePOS){
			// Requires an audio source; Start adds one if the object has none.
			if(this.audio.isPlaying == false && hasPlayed == false){
				this.audio.Play();
			}
			
			if(active){
				return;
			}
			
			
			for(int i=0;i<activationTargets.Length;i++){
				Debug.Log("DOWN!");
				if(activationTargets[i].active == false){
					continue;
				}
				activationTargets[i].SendMessage("OnBtnDown",SendMessageOptions.DontRequireReceiver);
			}
			
			active = true;
			hasPlayed = true;
		}else{
			
			hasPlayed = false;
			
			if(active == false){
				return;
			}
			Debug.Log("UP!");
			for(int i=0;i<activationTargets.Length;i++){
				if(activationTargets[i].active == false){
					continue;
				}
				activationTargets[i].SendMessage("OnBtnUp",SendMessageOptions.DontRequireReceiver);
			}
			active = false;
			
		}//ELSE
	}
}
