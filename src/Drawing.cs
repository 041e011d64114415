/*
 * Keeps a static list of every enabled drawing and remembers the most recent one, so it can be
 * undone or cleared. Start and OnEnable add a drawing to the list; OnDisable removes it and, if it
 * was lastDrawn, moves lastDrawn to the newest remaining entry. FixedUpdate samples position and
 * velocity on each physics step. The collision handlers reuse that sample to hold the drawing's
 * horizontal speed while max walks or runs on it, and extreme speeds delete the drawing. Delete
 * runs only once: it can spawn ink particles that carry inkAmount, destroys the object and plays
 * the pen's delete sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class Drawing : MonoBehaviour
{
    /// <summary>
    /// The drawing DeleteLastDrawn removes; Start sets it to the newest started drawing and
    /// OnDisable moves it off a drawing that leaves the list.
    /// </summary>
    static public Drawing lastDrawn;
    /// <summary>
    /// Enabled drawings in the order they were added; Clean loops over a copy of it rather than the
    /// list itself.
    /// </summary>
    static public List<Drawing> drawings = new List<Drawing>();
    private enum DrawingStates
    {
        Idle = 0,
        Fade,
    }
    
    /// <summary>
    /// Ink value handed to the InkFollowPen effect that SpawnInkParticles creates.
    /// </summary>
    public float inkAmount = 0;
    public bool combined;
    public Vector3[] lineRenderPos;
    private bool isDeleted;
    public bool waitingForDestroy;
    public bool isCombined;
    public GameObject deleteEffect;
    /// <summary>
    /// Taken from GameHandler.instance.penScript in Start; Delete plays its delete sound.
    /// </summary>
    Pen pen;
    public List<Vector3> mousetrail;
    public GameObject drawingSoundGo;
    private bool alternativeFix2D;
    private Vector3 lastPos;
    /// <summary>
    /// Rigidbody velocity from the previous FixedUpdate, which the collision handlers copy back
    /// into the x component.
    /// </summary>
    private Vector3 lastVelocity;
    /// <summary>
    /// Ten times the displacement over one physics step, e.g. moving (0.2,0,0) between steps gives
    /// (2,0,0).
    /// </summary>
    public Vector3 actualVelocity;

    private void Start()
    {
        pen = GameHandler.instance.penScript;
        // Every drawing gets an ObjectAttributes carrying the pen's walk sound.
        ObjectAttributes oa = gameObject.AddComponent(typeof(ObjectAttributes)) as ObjectAttributes;
        oa.walkSound = pen.walkSound;

        // add self to list, unless OnEnable already did
        if (!drawings.Contains(this))
        {
            drawings.Add(this);
        }
        lastDrawn = this;
    }
    
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the deleted drawing is still the last list
    /// entry; the previous entry becomes lastDrawn. For example, with [A,B,C] and lastDrawn C, C is
    /// deleted and lastDrawn becomes B; with only one drawing, lastDrawn becomes null.
    /// </summary>
    public static void DeleteLastDrawn(bool _replenishInk)
    {
        if (lastDrawn)
        {
            lastDrawn.Delete(_replenishInk);
            Debug.Log("drawings count " + drawings.Count);
            if (drawings.Count > 1)
            {
                lastDrawn = drawings[drawings.Count - 2];
            }
            else
            {
                lastDrawn = null;
            }
        }
    }
    private void FixedUpdate()
    {
        if (rigidbody != null)
        {
            // Position is sampled before lastPos is overwritten, so the difference spans exactly
            // one physics step.
            actualVelocity = (10*(transform.position - lastPos));
            lastVelocity = rigidbody.velocity;
            lastPos = transform.position;
            if (!rigidbody.isKinematic)
            {
                // A non-kinematic body faster than 500 linearly or 80 angularly is stopped and
                // deleted with its ink returned.
                if (rigidbody.velocity.magnitude > 500 || rigidbody.angularVelocity.magnitude > 80)
                {
                    rigidbody.velocity = Vector3.zero;
                    rigidbody.angularVelocity = Vector3.zero;

                    Delete(true);

                }
            }
        }
    }
    /// <summary>
    /// Draws mousetrail as red segments between points 0-1, 2-3 and so on; an odd final point is
    /// not drawn.
    /// </summary>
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
    /// Builds an outline of the capsule chain in the xy plane. Each capsule adds four corners, half
    /// its height along its z rotation and one unit to either side, ordered so that pairs form its
    /// two long edges; the first and last capsules also add their end caps. For example, angle 0,
    /// height 4, centre (0,0) gives the cap (-2,1),(-2,-1), then (-2,1),(2,1) and (-2,-1),(2,-1).
    /// </summary>
    public void MakeColliderPoints()
    {
        Component[]  colliders = gameObject.GetComponentsInChildren(typeof(CapsuleCollider));
		mousetrail = new List<Vector3>();
            for (int i = 0; i < colliders.Length; i++)
            {
                CapsuleCollider col = (CapsuleCollider)colliders[i];
                // The z Euler angle is converted from degrees to radians; cos(angle - π/2) and
                // sin(angle - π/2) give the unit vector perpendicular to the capsule axis.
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
    /// Places the effect at the first child collider, or at the pen if the drawing has none.
    /// </summary>
    private void SpawnInkParticles()
    {
        Collider col = (Collider)gameObject.GetComponentInChildren(typeof(Collider));
        Vector3 pos;
        if (col != null)
        {
            pos = col.transform.position;
        }
        else
        {
            pos = GameHandler.instance.pen.transform.position;
        }
        GameObject inkEffect = (GameObject)Instantiate(deleteEffect, pos, Quaternion.identity);
        InkFollowPen inkFollow = inkEffect.GetComponent<InkFollowPen>();
        inkFollow.inkAmount = inkAmount;
    }
    /// <summary>
    /// The isDeleted guard makes repeat calls in the same frame do nothing, e.g. FixedUpdate and
    /// Clean both deleting it.
    /// </summary>
    public void Delete(bool replenishPen = true)
    {
        if (isDeleted) return;
        isDeleted = true;
        if (replenishPen)
        {
            SpawnInkParticles();
        }
        Destroy(gameObject);
        // The sound plays whether or not ink is replenished.
        pen.PlayDeleteSound();
    }

    /// <summary>
    /// Puts a drawing enabled again back in the list that OnDisable took it out of.
    /// </summary>
    private void OnEnable()
    {
        if (!drawings.Contains(this))
        {
            drawings.Add(this);

            if (lastDrawn == this && drawings.Count > 0)
            {
                lastDrawn = drawings[drawings.Count - 1];
            }
        }
    }

    /// <summary>
    /// With the list empty, lastDrawn is left unchanged.
    /// </summary>
    private void OnDisable()
    {
        drawings.Remove(this);
        if (lastDrawn == this && drawings.Count > 0)
        {
            lastDrawn = drawings[drawings.Count - 1];
        }
    }

    /// <summary>
    /// Unless freezeMode is on, puts the pen's inkSplash at the point in penCam's view that matches
    /// where the main camera sees the drawing's centre of mass, then deletes the drawing.
    /// </summary>
    static public void Clean(bool replenishPen)
    {
        Drawing drawingLoop = null;
        Drawing[] drawingCopy = new Drawing[Drawing.drawings.Count];
        Drawing.drawings.CopyTo(drawingCopy);
        for (int j = 0; j < drawingCopy.Length; j++)
        {
            drawingLoop = drawingCopy[j];
			if (!GameHandler.instance.freezeMode)
			{
				Instantiate(GameHandler.instance.penScript.inkSplash, 
					GameHandler.instance.penCam.ScreenToWorldPoint (
						GameHandler.instance.cam.WorldToScreenPoint(drawingLoop.gameObject.rigidbody.worldCenterOfMass))
					,  Quaternion.identity);
			}
            drawingLoop.Delete(replenishPen);
        }
        drawingCopy = null;
    }

    /// <summary>
    /// Deletes drawings that have a Rigidbody and whose centre of mass lies outside the activity
    /// area's collider bounds but strictly inside the given bounds; points exactly on an edge are
    /// kept.
    /// </summary>
    static public void CleanDrawingsInSection(bool replenishPen, Bounds bounds)
    {
        Drawing drawingLoop = null;
        for (int i = 0; i < drawings.Count; i++)
        {
            drawingLoop = drawings[i];
            if (drawingLoop.rigidbody != null && !Tools.PointInsideBounds(drawingLoop.rigidbody.worldCenterOfMass,GameHandler.instance.activityArea.collider.bounds))
            {
                if (drawingLoop.rigidbody.worldCenterOfMass.x < bounds.max.x)
                {
                    if (drawingLoop.rigidbody.worldCenterOfMass.y < bounds.max.y)
                    {
                        if (drawingLoop.rigidbody.worldCenterOfMass.y > bounds.min.y)
                        {
                            if (drawingLoop.rigidbody.worldCenterOfMass.x > bounds.min.x)
                            {
                                Debug.Break();
                                drawingLoop.Delete(replenishPen);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// While max pushes sideways with impact force over 2, is walking or running, the drawing spins
    /// below 2 about z and the first contact is below max's position, it keeps last step's x speed
    /// and current y; the two-argument Vector3 sets z to 0.
    /// </summary>
    public void OnCollisionStay(Collision col)
    {
        if (col.collider.gameObject == GameHandler.instance.max)
        {
            if (Mathf.Abs(col.impactForceSum.x) > 2f)
            {
                // checking whether max is walking on the drawing
                if (GameHandler.instance.maxScript.state.subState == MaxStates.SubStates.ON_GROUND_WALK ||
                    GameHandler.instance.maxScript.state.subState == MaxStates.SubStates.ON_GROUND_RUN)
                {
                    if (Mathf.Abs(rigidbody.angularVelocity.z) < 2f)
                    {
                        if (col.contacts[0].point.y<GameHandler.instance.max.transform.position.y)
                        {
                          rigidbody.velocity = new Vector3(lastVelocity.x, rigidbody.velocity.y);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The same checks and velocity reset as OnCollisionStay, applied on first contact.
    /// </summary>
    public void OnCollisionEnter(Collision col)
    {
        if (col.collider.gameObject == GameHandler.instance.max)
        {
            if (Mathf.Abs(col.impactForceSum.x) > 2f)
            {
                if (GameHandler.instance.maxScript.state.subState == MaxStates.SubStates.ON_GROUND_WALK ||
                GameHandler.instance.maxScript.state.subState == MaxStates.SubStates.ON_GROUND_RUN)
                {
                    if (Mathf.Abs(rigidbody.angularVelocity.z) < 2f)
                    {
                        if (col.contacts[0].point.y < GameHandler.instance.max.transform.position.y)
                        {
                            rigidbody.velocity = new Vector3(lastVelocity.x, rigidbody.velocity.y);
                        }
                    }
                }
            }
        }
    }
}
