using UnityEngine;

/// <summary> 
/// A componnet than can be added to any Gameobject that needs pooling
/// </summary> 
[AddComponentMenu("ElvaRen/Poolable/Poolable Object")]
public class PoolableObject : MonoBehaviour, IPoolable
{
	/// <summary> 
	/// Unique id/key for this poolable
	/// </summary> 
	public string _guid;
	
	protected bool hasBeenActivated = false;

	/// <summary> 
	/// Gets or sets the unique id/key for this poolable.
	/// </summary> 
	/// <value> string </value> 
	public string guid
	{ 
		get { return string.Copy( _guid ); }
		set { _guid = value; }
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary> 
	public virtual void Create()
	{
		// The object and all its children start inactive until Activate is called.
		gameObject.SetActiveRecursively( false );
	}
	
	/// <summary> 
	/// Activate this instance.
	/// </summary> 
	public virtual void Activate()
	{
		gameObject.SetActiveRecursively( true );
		// Set only here; DeActivate never clears it, so it stays true after the first use.
		hasBeenActivated = true;
	}
	
	/// <summary> 
	/// Deactivtes this instance. De-parents it aswell.
	/// </summary> 
	public virtual void DeActivate()
	{
		// Detach before hiding so a pooled object no longer follows its former parent or gets
		// destroyed along with it.
		transform.parent = null;
		gameObject.SetActiveRecursively( false );
	}
	
	/// <summary>
	/// Returns this instance to ObjectPool
	/// </summary>
	public virtual void Return()
	{
		// Subclasses may override this to delay the hand-back.
		ObjectPool.Instance.Return( this );
	}

	/// <summary>
	/// Does nothing here; subclasses may override it.
	/// </summary>
	public virtual void Remove()
	{
	}
}
