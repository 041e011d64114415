/*
 * Keeps a Water component still except while GameHandler.instance.max is inside this trigger.
 * Start saves the Water's direction and zeroes it; entry restores the saved value and exit zeroes
 * it again.
 */
using UnityEngine;

public class DynamicWater : MonoBehaviour {

    public GameObject targetWater;
    private Water script;
    private float waterSpeed;

	// Use this for initialization
	void Start () 
    {
        if (targetWater != null)
        {
            script = (Water)targetWater.GetComponent(typeof(Water));

            waterSpeed = script.direction;

            script.direction = 0;
        }
	}

	void Update () 
    {
    }

    /// <summary>
    /// Needs targetWater set; otherwise script stays null and this line throws when max enters.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject == GameHandler.instance.max)
        {
            script.direction = waterSpeed;
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (col.gameObject == GameHandler.instance.max)
        {
            script.direction = 0;
        }
    }
}
