using UnityEngine;


/// <summary>
/// Serializable so a list of presets can be stored and edited in the inspector.
/// </summary>
[System.Serializable]
/// <summary> 
/// Holds information on what and how many poolable prefabs to spawn
/// </summary> 
public class ObjectPoolPreset
{
	/// <summary> 
	/// The prefab. 
	/// </summary> 
	public PoolableObject prefab;

	/// <summary> 
	/// The number to instantiate. Initial size of the pool. 
	/// </summary> 
	public int numberToInstantiate;

	public ObjectPoolPreset() {}
}
