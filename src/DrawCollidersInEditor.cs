/*
 * Draws editor gizmos that outline the colliders on this object and its children. Boxes appear as
 * rotated rectangles, and spheres and capsules as wire circles. An optional faint grid is sized by
 * the object's scale. Both gizmo callbacks go through one drawing routine, and nothing is drawn
 * unless drawAlways is set.
 */
using UnityEngine;

public class DrawCollidersInEditor : MonoBehaviour
{
    public bool drawAlways;
	public Rect rectangle;
	public bool drawGrid = true;
    public Color rectangleColour = new Color(1f,0,0,0.4f);
    private Color gridColour = new Color(1, 1, 1, 0.1f);

	void OnDrawGizmos () 
	{
		DrawColliders();
	}
    void DrawColliders()
    {
        if (!drawAlways) return;

        rectangle.x = transform.position.x - rectangle.width * 0.5f;
        rectangle.y = transform.position.y - rectangle.height * 0.5f;
        Gizmos.color = rectangleColour;

        // Includes active children and this object itself, so nested pieces of a level are
        // outlined too.
        Component[] boxColliders = gameObject.GetComponentsInChildren(typeof(BoxCollider));

        for (int i = 0; i < boxColliders.Length; i++)
        {
            BoxCollider c = (BoxCollider)boxColliders[i];

            // The four corners are lower-left, upper-left, lower-right and upper-right in the
            // box's rotated frame. For example, a box at (10,0) with size (4,2), scale 1, no
            // rotation and zero center gives p1 (8,-1), p2 (8,1), p3 (12,-1) and p4 (12,1).
            Vector3 p1 = c.transform.position + c.center * c.transform.lossyScale.x + c.transform.rotation * new Vector3(-c.size.x * c.transform.lossyScale.x / 2, -c.size.y * c.transform.lossyScale.y / 2);
            Vector3 p2 = c.transform.position + c.center * c.transform.lossyScale.x + c.transform.rotation * new Vector3(-c.size.x * c.transform.lossyScale.x / 2, c.size.y * c.transform.lossyScale.y / 2);
            Vector3 p3 = c.transform.position + c.center * c.transform.lossyScale.y + c.transform.rotation * new Vector3(c.size.x * c.transform.lossyScale.x / 2, -c.size.y * c.transform.lossyScale.y / 2);
            Vector3 p4 = c.transform.position + c.center * c.transform.lossyScale.y + c.transform.rotation * new Vector3(c.size.x * c.transform.lossyScale.x / 2, c.size.y * c.transform.lossyScale.y / 2);

            // The order p1, p2, p4, p3 walks the perimeter without drawing a diagonal.
            Gizmos.DrawLine(p1, p2);
            Gizmos.DrawLine(p2, p4);
            Gizmos.DrawLine(p4, p3);
            Gizmos.DrawLine(p3, p1);
        }

        Component[] sphereColliders = gameObject.GetComponentsInChildren(typeof(SphereCollider));

        for (int i = 0; i < sphereColliders.Length; i++)
        {
            SphereCollider c = (SphereCollider)sphereColliders[i];

            // Radius is scaled by the parent's x scale, or its own on a root object.
            Gizmos.DrawWireSphere(c.transform.position,
                c.radius * (c.transform.parent != null ? c.transform.parent : c.transform).localScale.x);
        }

        Component[] capsuleColliders = gameObject.GetComponentsInChildren(typeof(CapsuleCollider));

        for (int i = 0; i < capsuleColliders.Length; i++)
        {
            CapsuleCollider c = (CapsuleCollider)capsuleColliders[i];

            // Capsules are drawn as a sphere of their radius only; their height and direction are
            // not shown.
            Gizmos.DrawWireSphere(c.transform.position,
                c.radius * (c.transform.parent != null ? c.transform.parent : c.transform).localScale.x);
        }

        if (!drawGrid) return;

        Gizmos.color = gridColour;

        // Vertical lines are 20 units apart, and there are floor(scale.x/2)+1 of them, starting at
        // x minus 5 times scale.x. Each spans 5 times scale.y above and below the object. For
        // example, at the origin with scale (10,10), lines sit at x = -50, -30 and so on up to 50,
        // and run from y 50 to -50.
        for (int i = 0; i <= transform.localScale.x / 2; i++)
        {
            Gizmos.DrawLine(new Vector3(20 * i + transform.position.x - transform.localScale.x * 5, transform.position.y - transform.localScale.y * -5),
                new Vector3(20 * i + transform.position.x - transform.localScale.x * 5, transform.position.y + transform.localScale.y * -5));
        }

        // Horizontal lines use the same spacing along y, with their count set by scale.y.
        for (int i = 0; i <= transform.localScale.y / 2; i++)
        {
            Gizmos.DrawLine(new Vector3(transform.position.x - transform.localScale.x * -5, 20 * i + transform.position.y + transform.localScale.y * -5),
                new Vector3(transform.position.x + transform.localScale.x * -5, 20 * i + transform.position.y + transform.localScale.y * -5));
        }
    }

    void OnDrawGizmosSelected()
    {
        DrawColliders();
    }
}
