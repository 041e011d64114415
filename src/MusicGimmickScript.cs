/*
 * Runs an organ puzzle in step with the Metronom singleton. During measures 2 and 6 it launches
 * one key upward on each half beat, and collisions with a key's pipe reach PipeHit with that key's
 * index. PipeHit turns the key's height into a tone slot, plays that clip and clears onTune on a
 * miss. When the keys run out, or measure 0 or 4 arrives, TheEnd drops every key back to y 0. If
 * onTune is still set, TheEnd releases the reward and stops all further updates.
 */
using UnityEngine;

public class MusicGimmickScript : MonoBehaviour {
	
	
	public float tuneTime;
	public float tuneLength;
	public float keyHeights = 10;
	
	public GameObject[] keys;
	public int[] keyNotes;
	public GameObject reward;
	
	public GameObject sounds;
	public AudioClip[] soundFiles;

	public GameObject goboWhistle;
	float upSpeed = 200;
	
	
	float tuneTimePart;
	float timer;
	int nextKey = 0;
	float tuneSpeed = 0;
	bool onTune = false;
	bool subBeatZero = true;
	bool completed = false;
	bool organPlaying = false;
	bool firstCheck = true;
	int latestHit = -1;
	
	// Use this for initialization
	void Start () {
	
		reward.active = false;
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	if(completed){
		
		return;
		
	}
	
	int measure = Metronom.getInstance().measure;
	int beatSub8Counter = Metronom.getInstance().beatSub8Counter;
	
	
	
	if(measure == 2 || measure == 6){
		organPlaying = true;
	}
	
	if(measure == 0 || measure == 4){
		
		if(goboWhistle.audio.isPlaying == false){
			goboWhistle.audio.Play();
			TheEnd();
		}
		organPlaying = false;
	}
	
	
	// subBeatZero alternates between the first window (sub-beats 0 to 2) and the second (4 to 6),
	// so each half beat launches exactly one key even though Update runs many frames inside a
	// window.
	if(beatSub8Counter >=0 && beatSub8Counter < 3 && subBeatZero == true && organPlaying){
		subBeatZero = false;
		
		if(nextKey == keys.Length){
			TheEnd();
			return;
		}
		ActivateKey(nextKey);
		nextKey += 1;
	}
	
	if(beatSub8Counter >= 4 && beatSub8Counter < 7 && subBeatZero == false && organPlaying){
		subBeatZero = true;
		
		if(nextKey == keys.Length){
			TheEnd();
			return;
		}
		ActivateKey(nextKey);
		nextKey += 1;
	}
	
	}//Update
	void TheEnd(){
		
		nextKey = 0;
		
		if(onTune){
			reward.active = true;
			reward.transform.localPosition = new Vector3(-5,15,0);
			if(reward.rigidbody != null){
				reward.rigidbody.velocity = new Vector3(-50, 200, 0);
			}
			
			completed = true;
			Debug.Log("You Win!");
			
		}
		
		foreach (GameObject go in keys){
			go.transform.localPosition = new Vector3(go.transform.localPosition.x,0,0);
			go.rigidbody.velocity = Vector3.zero;
		}
		
		firstCheck = true;
		
	}
	
	
	void ActivateKey(int keyNumber){
		
		keys[keyNumber].rigidbody.velocity = new Vector3(0,upSpeed,0);
		
		
	}
	
	public void PipeHit(int keyNumber){
		
		// The first hit after a reset starts out assuming the tune is right; any later miss clears
		// onTune until TheEnd.
		if(firstCheck == true){
			firstCheck = false;
			onTune = true;
		}
		
		if(keyNumber == latestHit){
			return;
	
		}
		latestHit = keyNumber;
		keys[keyNumber].rigidbody.velocity = new Vector3(0,0,0);
		
		
		for(int i=0; i<6; i++){
			
			// Slot i matches when y is within 3 of i*keyHeights. With keyHeights 10, a key at y
			// 21.5 is slot 2 and plays soundFiles[1]. Slot 0, or no slot at all, counts as a miss.
			if(keys[keyNumber].transform.localPosition.y > (i*keyHeights) -3f ){
				
				if(keys[keyNumber].transform.localPosition.y < (i*keyHeights) +3f ){
					if(i==0){
						Debug.Log("wrong tune"+ keys[keyNumber].transform.localPosition.y);
					onTune = false;
					return;
					}
					
					sounds.audio.clip = soundFiles[(i-1)];
					sounds.audio.Play();
					Debug.Log("Pipe "+keyNumber+" playing tone nr "+i);
					if(i != keyNotes[keyNumber]){
						Debug.Log("wrong tune"+ keys[keyNumber].transform.localPosition.y);
						onTune = false;
					}else{
						Debug.Log("Correct hit"+ keys[keyNumber].transform.localPosition.y);
					}
				return;
				}
				
			}
		}
		onTune = false;
		
	}
	
}
