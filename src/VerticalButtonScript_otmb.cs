/*
 * Turns the height of a plate (targetButton) into messages for activationTarget. The plate's local
 * y crossing activePOS sends OnBtnDown on the way down and OnBtnUp on the way up, swapped by
 * reverseOnOff. With useOnActivate, both edges send OnActivate or OnActivate2 instead. _active
 * latches the pressed state so each edge goes out only once.
 */
using UnityEngine;

public class VerticalButtonScript_otmb : MonoBehaviour {
	
	public GameObject activationTarget;
	public Transform targetButton;
	public AudioClip activateSound;
	
	public float activePOS;
	public bool _active;
	public bool reverseOnOff;
	public bool useOnActivate;
	public bool useAlt;
	public bool isStarted = false;
	public Vector3 origPos;
	
	bool hasPlayed = false;
	
	
	// Use this for initialization
	void Start () {
	
		if(gameObject.audio == null){
			Tools.AddSound(this.gameObject, activateSound, false, false, 1.0f, 250);
		}
		isStarted = true;
		origPos = targetButton.transform.position;
		// Start adds a ResetOnActivate with useDisable set to the plate at run time.
		ResetOnActivate reset = (ResetOnActivate)targetButton.gameObject.AddComponent(typeof(ResetOnActivate));
		reset.useDisable = true;
		
	}
	
	// Update is called once per frame
	void Update () {
		BtnUpdate();
	}
	
	
	void BtnUpdate(){
		// In the normal path an inactive target is not skipped; it is made active before each
		// message.
		if(activationTarget == null){
			return;
		}
		if(useOnActivate){
			SendOnActivate();
			return;
		}

					//DO NORMAL STUFF
					if(targetButton.localPosition.y <= activePOS){
						// hasPlayed stays true while pressed and is cleared on release, so the
						// sound plays once per press.
						if(this.audio != null && this.audio.isPlaying == false && hasPlayed == false){
							this.audio.Play();
						}
						
						if(_active){
							return;
						}
						
						
						activationTarget.active = true;
						if(reverseOnOff){
							activationTarget.SendMessage("OnBtnUp",SendMessageOptions.DontRequireReceiver);
						}else{
							activationTarget.SendMessage("OnBtnDown",SendMessageOptions.DontRequireReceiver);
						}
						_active = true;
						hasPlayed = true;
					}else{
						
						hasPlayed = false;
						
						if(_active == false){
							return;
						}
						activationTarget.active = true;
						if(reverseOnOff){
							activationTarget.SendMessage("OnBtnDown",SendMessageOptions.DontRequireReceiver);
						}else{
							activationTarget.SendMessage("OnBtnUp",SendMessageOptions.DontRequireReceiver);
						}
						_active = false;
						
					}//ELSE
		
	}
	
	void OnDisable(){
	
	}
	void OnEnable () {
	  
	}
	
	void SendOnActivate(){
		if(activationTarget == null){
			return;
		}
		if(!useOnActivate){
			return;
		}
		// In OnActivate mode an inactive target is skipped and the latch is left as is, so an edge
		// during that time is missed.
		if(!activationTarget.active){
			return;
		}
			if(targetButton.localPosition.y <= activePOS){
				if(this.audio.isPlaying == false && hasPlayed == false){
					this.audio.Play();
				}
				
				if(_active){
					return;
				}
				Debug.Log("Send ACTIVE");

				
				// Both edges send the same message, so the target sees one toggle per press and
				// one per release.
				if(useAlt){
					
					activationTarget.SendMessage("OnActivate2", SendMessageOptions.DontRequireReceiver);
				}else{
					activationTarget.SendMessage("OnActivate", SendMessageOptions.DontRequireReceiver);
				}
				
				_active = true;
				hasPlayed = true;
				
				
				
			}else{
				hasPlayed = false;
				if(_active == false){
					return;
				}
				Debug.Log("Send inACTIVE");
				if(useAlt){
					activationTarget.SendMessage("OnActivate2", SendMessageOptions.DontRequireReceiver);
				}else{
					activationTarget.SendMessage("OnActivate", SendMessageOptions.DontRequireReceiver);
				}
				
				
				_active = false;
				
			}//ELSE
			
			
	}
}
