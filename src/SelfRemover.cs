/*
 * Destroys its GameObject once its x or y position leaves the bounds rectangle, checked every
 * frame, with z ignored. When the object is selected in the editor, the rectangle is outlined at z
 * = 0 in sceneViewDisplayColor.
 */
using UnityEngine;

public class SelfRemover : MonoBehaviour {
	
    public Rect bounds;
    public Color sceneViewDisplayColor = new Color(1,0,0,0.5f);
 
    void OnDrawGizmosSelected () {
        Gizmos.color = sceneViewDisplayColor;
 
        Vector3 topLeft = new Vector3 (bounds.xMin, bounds.yMax, 0);
        Vector3 bottomLeft = new Vector3 (bounds.xMin, bounds.yMin, 0);
        Vector3 topRight = new Vector3 (bounds.xMax, bounds.yMax, 0);
        Vector3 bottomRight = new Vector3 (bounds.xMax, bounds.yMin, 0);
 
        Gizmos.DrawLine (topLeft, bottomLeft);
        Gizmos.DrawLine (bottomLeft, bottomRight);
        Gizmos.DrawLine (bottomRight, topRight);
        Gizmos.DrawLine (topRight, topLeft);
    }
 
    public void Update () {
       
        // The comparisons are strict, so a position exactly on an edge counts as inside.
        if(transform.position.x < bounds.xMin || transform.position.y < bounds.yMin || 
            transform.position.x > bounds.xMax || transform.position.y > bounds.yMax)
                Destroy(gameObject);
    }
 }
