using UnityEngine;

/// <summary>
/// Calls ShowPen when target's own transform enters; colliders on its children do not match.
/// </summary>
public class BasicTriggerScript : MonoBehaviour {
	
	public Transform target;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.transform == target)
		ShowPen();
	}
	
	
	public void HidePen(){
		
	}
	
	public void ShowPen(){
		
	}
	
	public void OnDrawGizmos(){
		Gizmos.DrawIcon( this.transform.position,"Camera Shift.tif");
		
	}

}
