/*
 * Tracks whether GameHandler's max object is inside this object's trigger collider. The flag is
 * set on enter and cleared on exit, and others read it through the maxInTrigger property.
 */
using UnityEngine;

public class MaxInTrigger : MonoBehaviour 
{
	bool _maxInTrigger = false;
	public bool maxInTrigger
	{
		get
		{
			return _maxInTrigger;
		}
	}

	void Update () {
	
	}
	
	void OnTriggerEnter(Collider collider) {
		// The check compares object identity, so other colliders entering or leaving leave the
		// flag unchanged.
		if (collider.gameObject == GameHandler.instance.max)
		{
			_maxInTrigger = true;
		}
    }

    void OnTriggerExit(Collider collider) {
		if (collider.gameObject == GameHandler.instance.max)
		{
			_maxInTrigger = false;
		}
    }
}
