/*
 * Makes physics ignore contacts between this object's collider and the collider of Max. Start
 * finds Max by name, and OnEnable repeats the call through GameHandler.instance.max each time the
 * object is enabled.
 */
using UnityEngine;

public class HideFromMax : MonoBehaviour {

    int counter = 0;

	// Use this for initialization
	void Start () {
        if (gameObject.collider)
        {
            GameObject max = GameObject.Find("Max");

            Physics.IgnoreCollision(gameObject.collider, max.collider);
        }
	}

    void OnEnable()
    {
        // OnEnable runs before Start and can come before GameHandler exists.
        if (GameHandler.instance == null) return;

        if (GameHandler.instance.max && gameObject.collider)
        {
            Physics.IgnoreCollision(gameObject.collider, GameHandler.instance.max.collider);
        }
    }
}
