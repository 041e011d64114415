using UnityEngine;

public class LaserOnOffTrigger : MonoBehaviour 
{
	public GameObject activationTrigger; // max
	public GameObject activationTarget; // btn

	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
	
	void OnTriggerEnter(Collider col)
	{
		// Only the one assigned object fires the target's button messages; the target may ignore
		// them.
		if (col.gameObject == activationTrigger)
			activationTarget.SendMessage("OnBtnDown", SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject == activationTrigger)
			activationTarget.SendMessage("OnBtnUp", SendMessageOptions.DontRequireReceiver);
	}
}
