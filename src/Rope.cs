/*
 * Draws a rope as a line through its child segments and can freeze those segments. Start counts
 * the children that have a CapsuleCollider and sizes the LineRenderer to that count.
 * UpdatePosition runs in Start and in each LateUpdate, after physics has moved the segments, and
 * writes one vertex for each such child. Setting deActivate makes every child kinematic once;
 * clearing it makes them dynamic again, and isActive records which state was last applied.
 */
using UnityEngine;

[RequireComponent (typeof(LineRenderer))]
public class Rope : MonoBehaviour {
	public Material ropeMaterial;
	public Material ropeMaterial2;
	
	private LineRenderer lr;
	
	[HideInInspector]
	public bool deActivate = false;
	private bool isActive = true;
	
	public bool detectCollisions = true;

	void Start () {
		deActivate = false;
		isActive = true;

		lr = (LineRenderer) gameObject.GetComponent(typeof(LineRenderer));
		lr.material = ropeMaterial;
		
		// set amount of children with capsule collider (controllers have none)
		int count = 0;
		
		for (int i=0; i<transform.childCount; i++) {
			if (transform.GetChild(i).gameObject.GetComponent(typeof(CapsuleCollider)) != null)
				count++;
		}

		// This count must match UpdatePosition, which writes a vertex only for children with a
		// capsule. Children without one get no vertex.
		lr.SetVertexCount(count);

		if (!detectCollisions) {
			for (int i=0; i<transform.childCount; i++) {
				Transform child = transform.GetChild(i);
				
				child.rigidbody.detectCollisions = false;
			}
		}
		
		UpdatePosition();
	}
	
	void Update() {
		// Apply wanted behaviour first time.
		if (deActivate && isActive) {
			// set all sections to be kinematic
			for (int i=0; i<transform.childCount; i++) {
				Transform child = transform.GetChild(i);
				
				child.rigidbody.isKinematic = true;
			}
			
			isActive = false;
		}
		else if (!isActive && !deActivate) {
			for (int i=0; i<transform.childCount; i++) {
				Transform child = transform.GetChild(i);
				
				child.rigidbody.isKinematic = false;
			}
			
			isActive = true;
		}
	}
	
	void LateUpdate() {
		UpdatePosition();
	}
	
	private void UpdatePosition() {
		Transform parent = transform;
		int vertex = 0;
		
		for (int i=0; i<parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			if (child.gameObject.GetComponent(typeof(CapsuleCollider)) != null) {
			// These checks use the child index i, not vertex. The first child's vertex is pushed
			// half the capsule height along its local up axis and the last child's pulled back the
			// same amount, so the line reaches the rope's ends. For example, a height of 2 puts
			// the first vertex 1 unit from that segment's centre.
			if (i == 0) {
					lr.SetPosition(vertex, (child.position + (child.rotation*new Vector3(0, (child.collider as CapsuleCollider).height/2, 0))));
				}
				else if (i == parent.childCount-1) {
					lr.SetPosition(vertex, (child.position - (child.rotation*new Vector3(0, (child.collider as CapsuleCollider).height/2, 0))));
				}
				else {	
					lr.SetPosition(vertex,child.position); 
				}		
				
				vertex++;
			}
		}
	}
}
