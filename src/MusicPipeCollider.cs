using UnityEngine;

/// <summary>
/// Forwards any collision to the organ as a hit on this pipe number.
/// </summary>
public class MusicPipeCollider : MonoBehaviour {
	
	public GameObject organ;
	public int pipeNumber;
	
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter (Collision col) {
		
		organ.SendMessage("PipeHit", pipeNumber);
		
	}
}
