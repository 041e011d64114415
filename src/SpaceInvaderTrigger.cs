/*
 * Destroys this target when a drawing collider enters moving upward faster than 100. On a hit it
 * spawns an explosion, notifies the SpaceInvadersGimmick on its grandparent, removes the optional
 * shield and deletes the drawing that hit it.
 */
using UnityEngine;

public class SpaceInvaderTrigger : MonoBehaviour {
	
	public GameObject explosion;
	public Collider shield;
	
	private SpaceInvadersGimmick sig;
	private bool allreadyHit;

	// Use this for initialization
	void Start () {
		sig = (SpaceInvadersGimmick)transform.parent.parent.GetComponent(typeof(SpaceInvadersGimmick));				
	}
	

	
	public void OnTriggerEnter(Collider col)
	{
		// allreadyHit blocks a second hit in the same frame, before the deferred Destroy takes
		// effect.
		if(allreadyHit)
			return;
		
		if(col.gameObject.layer == LayerMask.NameToLayer("DrawingColliders"))
		{
			if(col.attachedRigidbody.velocity.y > 100)
			{
				allreadyHit = true;
				Instantiate(explosion, transform.position, Quaternion.identity);
				sig.HitObject();
				Destroy(this.gameObject);
				if(shield != null){
					Destroy(shield.gameObject);
				}
				Drawing drawing = (Drawing)Tools.GetComponentInParents(col.gameObject.collider.gameObject.transform, "Drawing");
				drawing.Delete(true);
			}
		}
	}
}
