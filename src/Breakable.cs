/*
 * Destroys this object after contact with one chosen object. A collision or trigger entry by
 * destroyTrigger schedules OnBreak through Tools.Invoke after delayFromImpact seconds. OnBreak
 * spawns the optional explosion and plays the optional sound at this position, destroys each entry
 * of destroyList, then destroys itself.
 */
using UnityEngine;

public class Breakable : MonoBehaviour
{
	public AudioClip breakSound;
	public GameObject destroyTrigger;
	public float delayFromImpact = 0;
	
	public GameObject explosion;
	public GameObject [] destroyList;
	void Start ()
	{
	}
	
	public void OnCollisionEnter (Collision col)
	{
		// With no trigger object set, nothing can break this object.
		if (destroyTrigger == null)
		{
			return;
		}
			
		if (col.collider.gameObject == destroyTrigger)
		{
			Debug.Log("killme");
			Tools.Invoke("OnBreak", delayFromImpact, gameObject);
		}
	}
	
	public void OnTriggerEnter (Collider other)
	{
		if (destroyTrigger == null)
		{
			return;
		}
			
		if (other.gameObject == destroyTrigger)
		{
			Debug.Log("killme");
			Tools.Invoke("OnBreak", delayFromImpact, gameObject);
		}
	}
	
	public void OnBreak ()
	{
		if (explosion != null)
		{
			GameObject explody = GameObject.Instantiate( explosion ) as GameObject;		
			explody.transform.position = transform.position;
		}
		if (breakSound != null)
		{
			 AudioSource.PlayClipAtPoint(breakSound, transform.position );
		}
		
		if (destroyList.Length > 0)
		{
			for (int i=0; i<destroyList.Length; i++)
			{
				Destroy(destroyList[i]);
			}
		}
		Destroy(gameObject);
	}
}
