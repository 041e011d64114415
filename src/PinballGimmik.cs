using UnityEngine;

/// <summary>
/// No behaviour; it only marks the object.
/// </summary>
public class PinballGimmik : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
