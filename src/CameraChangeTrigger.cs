using UnityEngine;

/// <summary>
/// A trigger that points the camera at this object while Max is inside it, and hands the camera
/// back to Max when he leaves.
/// </summary>
public class CameraChangeTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider col)
	{
		if (GameHandler.instance == null || GameHandler.instance.camScroller == null)
		{
			return;
		}
		if (col.gameObject == GameHandler.instance.max)
		{
			GameHandler.instance.camScroller.SetTarget(transform);
			GameHandler.instance.camScroller.SetTargetAttributes((CameraTargetAttributes)GetComponent(typeof(CameraTargetAttributes)));
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if (GameHandler.instance == null || GameHandler.instance.camScroller == null)
		{
			return;
		}
		if (col.gameObject == GameHandler.instance.max)
		{
			GameHandler.instance.camScroller.SetMaxAsTarget();
		}
	}
}
