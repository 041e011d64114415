/*
 * Holds joints and rigidbodies assigned in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class ActivityInfoHolder : MonoBehaviour
{

	public Joint[] jointArr;
	public Rigidbody[]connectionArr;

	void Start ()
	{
	}
}
