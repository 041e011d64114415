/*
 * Sends Goal to the assigned football when it enters this trigger.
 */
using UnityEngine;

public class MonsterFootballGoal : MonoBehaviour
{
	public GameObject football;
	void Start ()
	{
	
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.collider.gameObject == football)
		{
			other.SendMessage("Goal");
		}
	}
}
