using UnityEngine;

/// <summary>
/// Start is empty, so this component does nothing yet.
/// </summary>
public class CollisionBroadcaster : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
