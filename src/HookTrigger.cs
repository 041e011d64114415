/*
 * Hinges a body carrying a Drawing to the parent when it enters the trigger, letting it swing
 * about Z within 45 degrees either way.
 */
using UnityEngine;

public class HookTrigger : MonoBehaviour {
	
	private bool used = false;
	private HingeJoint hj;
	
	// Use this for initialization
	void Start () {
	
	}
	

	void OnTriggerEnter(Collider col)
	{
		// Only one hinge is kept at a time: a new one is allowed once the old joint has lost its
		// connected body.
		if(used)
		{
			if(hj != null && hj.connectedBody == null)
			{
				Destroy(hj);
				used = false;
			}
			else
				return;
		}
		
		if(col.attachedRigidbody != null && col.attachedRigidbody.GetComponent(typeof(Drawing)))
		{
			Debug.Log("we have got a drawing!!");
			hj = gameObject.transform.parent.gameObject.AddComponent(typeof(HingeJoint)) as HingeJoint;
			hj.anchor = gameObject.transform.localPosition;
			hj.connectedBody = col.attachedRigidbody;
			hj.axis = Vector3.forward;
			hj.useLimits = true;
			JointLimits jl = new JointLimits();
			jl.max = 45;
			jl.min = -45;
			hj.limits = jl;
			used = true;
			
			
		}
	}
}
