/*
 * Tracks drawing parts in a static ArrayList, with the most recent one in lastDrawnPart, using the
 * same enable and disable bookkeeping, gizmo and capsule outline as Drawing. Start finds a Pen in
 * the scene and registers the part. OnDisable removes it and moves lastDrawnPart to the newest
 * remaining entry. Delete runs once, spawning ink particles at the first child collider before
 * destroying the object. The static Clean deletes every Drawing found in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DrawingPart : MonoBehaviour
{
    static public DrawingPart lastDrawnPart;
    /// <summary>
    /// An untyped ArrayList, so reads are cast back to DrawingPart.
    /// </summary>
    static public ArrayList drawingParts = new ArrayList();
    private enum DrawingStates
    {
        Idle = 0,
        Fade,
    }

    public float inkAmount = 0;
    public bool combined;
    public ArrayList combinedWith;
    public Vector3[] lineRenderPos;
    private bool isDeleted;
    public bool isCombined;
    public GameObject deleteEffect;
    public List<Vector3> mousetrail;
    private Pen pen;

    private void Start()
    {
        pen = (Pen)FindObjectOfType(typeof(Pen));

        // add self to list, unless OnEnable already did
        if (!drawingParts.Contains(this))
        {
            drawingParts.Add(this);
        }
        // The newest started part becomes lastDrawnPart.
        lastDrawnPart = this;
    }
    void OnDrawGizmos()
	{
		if (mousetrail != null)
		{
            Gizmos.color = Color.red;
			for (int i = 0; i < mousetrail.Count / 2; i++)
			{
                Gizmos.DrawLine(mousetrail[i * 2], mousetrail[i * 2 + 1]);
			}
		}
	}
    /// <summary>
    /// Same outline as Drawing.MakeColliderPoints: four corners per capsule plus the start cap of
    /// the first and the end cap of the last.
    /// </summary>
    public void MakeColliderPoints()
    {
        Component[]  colliders = gameObject.GetComponentsInChildren(typeof(CapsuleCollider));
		mousetrail = new List<Vector3>();
            for (int i = 0; i < colliders.Length; i++)
            {
                CapsuleCollider col = (CapsuleCollider)colliders[i];
                float angle = col.transform.rotation.eulerAngles.z * Mathf.PI / 180f;
                if (i == 0)
                {
                    mousetrail.Add (new Vector3 
						(col.transform.position.x - (col.height * .5f) * Mathf.Cos(angle) - Mathf.Cos(angle - 1.5707964f),
                        col.transform.position.y - (col.height * .5f) * Mathf.Sin(angle) - Mathf.Sin(angle - 1.5707964f),0));
                    mousetrail.Add (new Vector3 
						(col.transform.position.x - (col.height * .5f) * Mathf.Cos(angle) + Mathf.Cos(angle - 1.5707964f),
                        col.transform.position.y - (col.height * .5f) * Mathf.Sin(angle) + Mathf.Sin(angle - 1.5707964f),0));
                }
                if (i == colliders.Length-1)
                {
                    mousetrail.Add (new Vector3 
						(col.transform.position.x + (col.height * .5f) * Mathf.Cos(angle) - Mathf.Cos(angle - 1.5707964f),
                        col.transform.position.y + (col.height * .5f) * Mathf.Sin(angle) - Mathf.Sin(angle - 1.5707964f),0));
                    mousetrail.Add (new Vector3 
						(col.transform.position.x + (col.height * .5f) * Mathf.Cos(angle) + Mathf.Cos(angle - 1.5707964f),
                        col.transform.position.y + (col.height * .5f) * Mathf.Sin(angle) + Mathf.Sin(angle - 1.5707964f),0));
                }
                mousetrail.Add(new Vector3
					(col.transform.position.x - (col.height * .5f) * Mathf.Cos(angle) - Mathf.Cos(angle - 1.5707964f),
					 col.transform.position.y - (col.height * .5f) * Mathf.Sin(angle) - Mathf.Sin(angle - 1.5707964f),0));
                mousetrail.Add(new Vector3 
					(col.transform.position.x + (col.height * .5f) * Mathf.Cos(angle) - Mathf.Cos(angle - 1.5707964f),
					 col.transform.position.y + (col.height * .5f) * Mathf.Sin(angle) - Mathf.Sin(angle - 1.5707964f),0));
                mousetrail.Add(new Vector3 
					(col.transform.position.x - (col.height * .5f) * Mathf.Cos(angle) + Mathf.Cos(angle - 1.5707964f),
					 col.transform.position.y - (col.height * .5f) * Mathf.Sin(angle) + Mathf.Sin(angle - 1.5707964f),0));
                mousetrail.Add(new Vector3 
					(col.transform.position.x + (col.height * .5f) * Mathf.Cos(angle) + Mathf.Cos(angle - 1.5707964f),
					 col.transform.position.y + (col.height * .5f) * Mathf.Sin(angle) + Mathf.Sin(angle - 1.5707964f),0));
            }
    }

    /// <summary>
    /// Needs a child collider, since there is no fallback position; the effect takes that
    /// collider's rotation.
    /// </summary>
    public void SpawnInkParticles()
    {
        Collider col = (Collider)gameObject.GetComponentInChildren(typeof(Collider));

        GameObject inkEffect = (GameObject)Instantiate(deleteEffect, col.transform.position, col.transform.rotation);
        InkFollowPen inkFollow = inkEffect.GetComponent<InkFollowPen>();
        inkFollow.inkAmount = inkAmount;
    }
    public void Delete(bool replenishPen)
    {
        Debug.Log("delte - part");
        // The guard keeps a second call from spawning a second ink effect before the deferred
        // Destroy takes effect.
        if (isDeleted) return;
        isDeleted = true;
         SpawnInkParticles();
         Destroy(gameObject);
    }
    /// <summary>
    /// Acts on Drawing components found in the scene, not on drawingParts.
    /// </summary>
    static public void Clean(bool replenishPen)
    {
        Object[] drawings = FindObjectsOfType(typeof(Drawing));
        foreach (Drawing drawing in drawings)
        {
            drawing.Delete(replenishPen); 
        }
    }

    private void OnEnable()
    {
        if (!drawingParts.Contains(this))
        {
            drawingParts.Add(this);

            if (lastDrawnPart == this && drawingParts.Count > 0)
            {
                lastDrawnPart = (DrawingPart)drawingParts[drawingParts.Count - 1];
            }
        }
    }

    /// <summary>
    /// With the list empty, lastDrawnPart keeps its old value.
    /// </summary>
    private void OnDisable()
    {
        drawingParts.Remove(this);
        if (lastDrawnPart == this && drawingParts.Count > 0)
        {
            lastDrawnPart = (DrawingPart)drawingParts[drawingParts.Count - 1];
        }
    }
}
