/*
 * Each physics step sets weight to how far the object has sunk below its starting local y.
 */
using UnityEngine;

public class WeightHandler : MonoBehaviour {
	
	public float weight = 0;
	private float origPos = 0;
	
	public GameObject platform;

	void Start () {
		origPos = transform.localPosition.y;
	}
	
	void FixedUpdate() {
		weight = origPos - transform.localPosition.y;
	}
}
