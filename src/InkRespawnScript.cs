/*
 * Keeps one ink pickup spawned as a child of this object while SettingsHandler.fullMarker is off.
 * At start and on each maxDeath message, it creates a new pickup only if the previous one is gone.
 */
using UnityEngine;

public class InkRespawnScript : MonoBehaviour {
	
	public GameObject inkPickupPrefab;
	private GameObject pickup;
	// Use this for initialization
	void Start () {
		Message.Instance.Listen("maxDeath", this);	
		if (!SettingsHandler.fullMarker)
		{
			Respawn();
		}
		
	}
	// Update is called once per frame
	void Update () {
	}
	
	public void HandleMaxDeath()
	{
		if (!SettingsHandler.fullMarker)
		{
			Respawn();
		}
	}
	public void Respawn ()
	{
		if (pickup == null)
		{
			pickup = GameObject.Instantiate(inkPickupPrefab, transform.position, Quaternion.AngleAxis(180, Vector3.up)) as GameObject;
			pickup.transform.parent = transform;
		} 
	}
}
