/*
 * Collects every ParticleEmitter object under this one at Start. Through the deactivated flag, it
 * switches them all off once when time scale drops to zero and back on once when time resumes.
 */
using UnityEngine;

public class FountainPauseMode : MonoBehaviour {
public GameObject[] gos;
	private bool deactivated;
	
	// Use this for initialization
	void Start () {
		Component[] emitters = gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		gos = new GameObject[emitters.Length];
		for(int i = 0; i < emitters.Length; i++){
			gos[i] = emitters[i].transform.gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale == 0 && !deactivated){
			for(int i = 0; i < gos.Length; i++){
				// Skips entries destroyed since Start.
				if(gos[i] != null){
					gos[i].gameObject.active = false;
				}
			}
			deactivated = true;
		}
		if(Time.timeScale != 0 && deactivated){
			for(int i = 0; i < gos.Length; i++){
				if(gos[i] != null){
					gos[i].gameObject.active = true;
				}
			}
			deactivated = false;
		}
	}
}
