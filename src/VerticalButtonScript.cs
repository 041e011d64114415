/*
 * Turns the height of a plate (targetButton) into messages for activationTarget. When the plate's
 * local y falls to activePOS or below it sends OnBtnDown, and when it rises again it sends
 * OnBtnUp; reverseOnOff swaps the two. With useOnActivate, both edges send OnActivate or
 * OnActivate2 instead. _active latches the pressed state so each edge is sent once, and hasPlayed
 * keeps the sound from repeating while held.
 */
using UnityEngine;

public class VerticalButtonScript : MonoBehaviour {
	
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
		ResetOnActivate reset = (ResetOnActivate)targetButton.gameObject.AddComponent(typeof(ResetOnActivate));
		reset.useDisable = true;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		BtnUpdate();
	}
	
	
	void BtnUpdate(){
		if(activationTarget == null){
			return;
		}
		// An inactive target gets no messages and the latch stays unchanged, so an edge that
		// happens meanwhile is missed.
		if(activationTarget.active ==false){
			return;
		}
		if(useOnActivate){
			SendOnActivate();
			return;
		}

					//DO NORMAL STUFF
					if(targetButton.localPosition.y <= activePOS){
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
	// OnEnable also runs before Start; isStarted holds back the check until Start has set up the
	// sound and the reset component.
	if(!isStarted){
		return;
	}
		// Clearing the latch first means re-enabling with the plate still down sends a fresh press
		// edge.
		hasPlayed = false;
		_active = false;
	  	BtnUpdate();
	}
	
	void SendOnActivate(){
		if(activationTarget.active ==false){
			return;
		}
		// This path needs an AudioSource and a GameHandler instance, and sends nothing without
		// them.
		if(GameHandler.instance == null || activationTarget == null || targetButton == null || this.audio == null || !useOnActivate){
			return;
		}
		
		
		
			if(targetButton.localPosition.y <= activePOS){
				if(this.audio.isPlaying == false && hasPlayed == false){
					this.audio.Play();
				}
				
				if(_active){
					return;
				}
				

				
				// Press and release send the same message, so the target sees one toggle per edge.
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
				
				if(useAlt){
					activationTarget.SendMessage("OnActivate2", SendMessageOptions.DontRequireReceiver);
				}else{
					activationTarget.SendMessage("OnActivate", SendMessageOptions.DontRequireReceiver);
				}
				
				
				_active = false;
				
			}//ELSE
			
			
	}
	
	void OnDrawGizmos () {
		
		if(activationTarget != null){
			Gizmos.color = Color.cyan;
			Gizmos.DrawLine(transform.position, activationTarget.transform.position);
		}
		
	 }
	
}
