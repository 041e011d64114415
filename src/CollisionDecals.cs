using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a finished drawing. When the drawing hits an object whose ObjectAttributes name a
/// decal, that decal (the prefab "Decals/" plus its name in Resources) is left at the point of
/// contact and parented to the object hit, so it moves with it. The decals of a level are listed
/// in decals, and the oldest go once there are too many; GameHandler.Clean clears the list.
/// </summary>
public class CollisionDecals : MonoBehaviour
{
	/// <summary>
	/// The mark a surface takes; NONE leaves nothing.
	/// </summary>
	public enum Decal
	{
		NONE = 0,
		INK_SPLAT,
		SCRATCH,
		DENT,
		SCORCH,
	}
	
	public static List<GameObject> decals = new List<GameObject>();
	
	private const int MAX_DECALS = 30;
	// Squared relative speed below which a touch leaves no mark, e.g. resting on the floor.
	private const float MIN_IMPACT_SQR_SPEED = 400.0f;
	// Decals sit this far in front of the surface, towards the camera, so they are not hidden by it.
	private const float SURFACE_OFFSET = 0.1f;
	
	void OnCollisionEnter(Collision collision)
	{
		if (collision.relativeVelocity.sqrMagnitude < MIN_IMPACT_SQR_SPEED || collision.contacts.Length == 0)
		{
			return;
		}
		
		ObjectAttributes attributes = (ObjectAttributes)collision.gameObject.GetComponent(typeof(ObjectAttributes));
		if (attributes == null || attributes.decal == Decal.NONE)
		{
			return;
		}
		
		Vector3 pos = collision.contacts[0].point;
		if (attributes.decalKeepInsideColliderBounds && collision.collider != null)
		{
			Bounds b = collision.collider.bounds;
			pos.x = Mathf.Clamp(pos.x, b.min.x, b.max.x);
			pos.y = Mathf.Clamp(pos.y, b.min.y, b.max.y);
		}
		pos.z -= SURFACE_OFFSET;
		
		MakeDecal(attributes.decal, pos, collision.transform);
	}
	
	private static void MakeDecal(Decal decal, Vector3 pos, Transform surface)
	{
		GameObject go;
		Object prefab = Resources.Load("Decals/" + decal.ToString());
		if (prefab != null)
		{
			go = (GameObject)Instantiate(prefab, pos, Quaternion.identity);
		}
		else
		{
			// Without art the decal is still placed, as a bare marker.
			go = new GameObject("Decal_" + decal.ToString());
			go.transform.position = pos;
		}
		go.transform.parent = surface;
		decals.Add(go);
		
		// Decals destroyed with their surface are dropped first, then the oldest beyond the limit.
		decals.RemoveAll(d => d == null);
		while (decals.Count > MAX_DECALS)
		{
			Destroy(decals[0]);
			decals.RemoveAt(0);
		}
	}
}
