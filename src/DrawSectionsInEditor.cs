/*
 * Draws a blue editor outline of one axis-aligned box that encloses every non-trigger box collider
 * on this object and its children. Both gizmo callbacks go through one routine. drawAlways is
 * private and starts true, so the outline is drawn on every gizmo pass.
 */
using UnityEngine;

public class DrawSectionsInEditor : MonoBehaviour
{
    private bool drawAlways = true;
    public Rect rectangle;
    public Color rectangleColour = new Color(0, 0, 1, 1f);
    private Color gridColour = new Color(1, 1, 1, 0.1f);

    void OnDrawGizmos()
    {
        DrawColliders();
    }
    void DrawColliders()
    {
        if (!drawAlways) return;

        rectangle.x = transform.position.x - rectangle.width * 0.5f;
        rectangle.y = transform.position.y - rectangle.height * 0.5f;

        // All-zero bounds mean that nothing has been recorded yet. If no non-trigger box is found,
        // the outline collapses to a point at the origin.
        float xMin = 0, xMax = 0, yMin = 0, yMax = 0;

        Gizmos.color = rectangleColour;

        Component[] boxColliders = gameObject.GetComponentsInChildren(typeof(BoxCollider));

        for (int i = 0; i < boxColliders.Length; i++)
        {
            BoxCollider c = (BoxCollider)boxColliders[i];

            if (!c.isTrigger)
            {
                // Corners come from the transform's position plus the rotated, scaled half-size,
                // ordered lower-left, upper-left, lower-right and upper-right.
                Vector3 p1 = c.transform.position + c.transform.rotation * new Vector3(-c.size.x * c.transform.lossyScale.x / 2, -c.size.y * c.transform.lossyScale.y / 2);
                Vector3 p2 = c.transform.position + c.transform.rotation * new Vector3(-c.size.x * c.transform.lossyScale.x / 2, c.size.y * c.transform.lossyScale.y / 2);
                Vector3 p3 = c.transform.position + c.transform.rotation * new Vector3(c.size.x * c.transform.lossyScale.x / 2, -c.size.y * c.transform.lossyScale.y / 2);
                Vector3 p4 = c.transform.position + c.transform.rotation * new Vector3(c.size.x * c.transform.lossyScale.x / 2, c.size.y * c.transform.lossyScale.y / 2);

                // The first box seeds the bounds from p1 and p4, and the checks below then widen
                // them. For example, a single unrotated box at (5,5) with size 2 and scale 1 gives
                // xMin 4, xMax 6, yMin 4 and yMax 6.
                if (xMin == 0 && xMax == 0 && yMin == 0 && yMax == 0)
                {
                    xMin = p1.x;
                    yMin = p1.y;
                    xMax = p4.x;
                    yMax = p4.y;
                }

                if (xMin > p1.x) xMin = p1.x;
                if (xMin > p2.x) xMin = p2.x;
                if (xMin > p3.x) xMin = p3.x;
                if (xMin > p4.x) xMin = p4.x;

                if (xMax < p3.x) xMax = p3.x;
                if (xMax < p4.x) xMax = p4.x;
                if (xMax < p1.x) xMax = p1.x;
                if (xMax < p2.x) xMax = p2.x;

                if (yMin > p3.y) yMin = p3.y;
                if (yMin > p1.y) yMin = p1.y;

                if (yMax < p4.y) yMax = p4.y;
                if (yMax < p2.y) yMax = p2.y;
            }
        }
        // A single rectangle spans every box found, so any gaps between the boxes fall inside it.
        Gizmos.DrawLine(new Vector3(xMin, yMin), new Vector3(xMin, yMax));
        Gizmos.DrawLine(new Vector3(xMin, yMax), new Vector3(xMax, yMax));
        Gizmos.DrawLine(new Vector3(xMax, yMax), new Vector3(xMax, yMin));
        Gizmos.DrawLine(new Vector3(xMax, yMin), new Vector3(xMin, yMin));
	}

    void OnDrawGizmosSelected()
    {
        DrawColliders();
    }
}
