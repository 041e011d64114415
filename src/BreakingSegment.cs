using UnityEngine;


/// <summary>
/// Holds dYToBreak as data; this component has no behaviour of its own.
/// </summary>
public class BreakingSegment : MonoBehaviour {

	
	public float dYToBreak;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
