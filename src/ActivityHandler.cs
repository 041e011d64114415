using UnityEngine;

/// <summary>
/// Keeps the physics of its object asleep while the object is outside the ActivityArea (the
/// screen plus a margin) and wakes it when it comes back, so only what the player can see costs
/// physics time. It registers itself with GameHandler, which calls UpdateNow every physics step
/// once the level runs. On leaving the area it sends OnInActive (RespawnWhenOutOfSight and
/// ReSpawnWhenMaxDies put the object back then); joints listed in an ActivityInfoHolder on the
/// object are let go while asleep and joined to their bodies again on waking.
/// </summary>
public class ActivityHandler : MonoBehaviour
{
	private bool registered = false;
	private bool initialised = false;
	private bool isActive = true;
	
	private bool frozen = false;
	private bool wasKinematic;
	private Vector3 savedVelocity;
	private Vector3 savedAngularVelocity;
	
	private ActivityInfoHolder infoHolder;
	
	void Start()
	{
		infoHolder = (ActivityInfoHolder)GetComponent(typeof(ActivityInfoHolder));
		
		if (!registered && GameHandler.instance != null)
		{
			GameHandler.instance.activtityHandlers.Add(this);
			registered = true;
		}
	}
	
	/// <summary>
	/// The check made every physics step: acts only when the object has crossed the area's edge.
	/// The first check sets the state without sending OnInActive, so objects that start off screen
	/// are simply put to sleep.
	/// </summary>
	public void UpdateNow()
	{
		bool inside = IsInsideArea();
		if (!initialised)
		{
			initialised = true;
			isActive = inside;
			ApplyPhysics(inside);
			return;
		}
		if (inside != isActive)
		{
			SetActive(inside);
		}
	}
	
	/// <summary>
	/// Checks now and applies the result even if nothing seems to have changed, putting the
	/// physics back in line with the object's place after it was moved by hand.
	/// </summary>
	public void UpdateForced()
	{
		initialised = true;
		SetActive(IsInsideArea());
	}
	
	private void SetActive(bool active)
	{
		bool changed = active != isActive;
		isActive = active;
		
		if (!active && changed)
		{
			// Sent before sleeping, so a respawner can still reset the body's velocity.
			gameObject.SendMessage("OnInActive", SendMessageOptions.DontRequireReceiver);
		}
		ApplyPhysics(active);
	}
	
	private void ApplyPhysics(bool active)
	{
		if (active)
		{
			Wake();
		}
		else
		{
			Freeze();
		}
	}
	
	private void Freeze()
	{
		if (frozen || rigidbody == null)
		{
			return;
		}
		frozen = true;
		
		wasKinematic = rigidbody.isKinematic;
		if (!wasKinematic)
		{
			savedVelocity = rigidbody.velocity;
			savedAngularVelocity = rigidbody.angularVelocity;
		}
		
		if (infoHolder != null && infoHolder.jointArr != null)
		{
			for (int i = 0; i < infoHolder.jointArr.Length; i++)
			{
				if (infoHolder.jointArr[i] != null)
				{
					infoHolder.jointArr[i].connectedBody = null;
				}
			}
		}
		
		rigidbody.isKinematic = true;
	}
	
	private void Wake()
	{
		if (!frozen)
		{
			return;
		}
		frozen = false;
		if (rigidbody == null)
		{
			return;
		}
		
		if (infoHolder != null && infoHolder.jointArr != null && infoHolder.connectionArr != null)
		{
			for (int i = 0; i < infoHolder.jointArr.Length && i < infoHolder.connectionArr.Length; i++)
			{
				if (infoHolder.jointArr[i] != null)
				{
					infoHolder.jointArr[i].connectedBody = infoHolder.connectionArr[i];
				}
			}
		}
		
		// If another script made the body non-kinematic while it slept, that choice stands.
		if (rigidbody.isKinematic)
		{
			rigidbody.isKinematic = wasKinematic;
			if (!wasKinematic)
			{
				rigidbody.velocity = savedVelocity;
				rigidbody.angularVelocity = savedAngularVelocity;
			}
		}
		if (!rigidbody.isKinematic)
		{
			rigidbody.WakeUp();
		}
	}
	
	private bool IsInsideArea()
	{
		if (GameHandler.instance == null || GameHandler.instance.activityArea == null)
		{
			return true;
		}
		
		Bounds area = GameHandler.instance.activityArea.bounds;
		Bounds own;
		if (collider != null)
		{
			own = collider.bounds;
		}
		else if (renderer != null)
		{
			own = renderer.bounds;
		}
		else
		{
			own = new Bounds(transform.position, Vector3.zero);
		}
		
		// ActivityArea may build its bounds with a negative size, so the extents are taken as
		// lengths; only x and y count, as in Tools.BoundsIntersect.
		float ax = Mathf.Abs(area.extents.x) + Mathf.Abs(own.extents.x);
		float ay = Mathf.Abs(area.extents.y) + Mathf.Abs(own.extents.y);
		return Mathf.Abs(own.center.x - area.center.x) <= ax && Mathf.Abs(own.center.y - area.center.y) <= ay;
	}
}
