using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps spent PoolableObjects for reuse instead of destroying and instantiating them again. Items
/// are filed by guid: every copy of one prefab shares the prefab's guid (its name when none is
/// set). The presets are instantiated up front in Awake. A scene without a pool gets one the first
/// time Instance is asked for.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	private static ObjectPool instance = null;
	
	public List<ObjectPoolPreset> presets = new List<ObjectPoolPreset>();
	
	private Dictionary<string, List<PoolableObject>> available = new Dictionary<string, List<PoolableObject>>();
	
	public static ObjectPool Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (ObjectPool)FindObjectOfType(typeof(ObjectPool));
				if (instance == null)
				{
					GameObject go = new GameObject("ObjectPool");
					instance = (ObjectPool)go.AddComponent(typeof(ObjectPool));
				}
			}
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
		
		for (int i = 0; i < presets.Count; i++)
		{
			if (presets[i] == null || presets[i].prefab == null)
			{
				continue;
			}
			List<PoolableObject> list = ListFor(KeyOf(presets[i].prefab));
			for (int n = 0; n < presets[i].numberToInstantiate; n++)
			{
				// Create has already put the new copy to rest.
				list.Add(Make(presets[i].prefab));
			}
		}
	}
	
	/// <summary>
	/// Takes a free copy of prefab, or makes a new one, and activates it at pos and rot.
	/// </summary>
	public PoolableObject Draw(PoolableObject prefab, Vector3 pos, Quaternion rot)
	{
		if (prefab == null)
		{
			return null;
		}
		
		PoolableObject obj = null;
		List<PoolableObject> list;
		if (available.TryGetValue(KeyOf(prefab), out list))
		{
			// Copies destroyed with their level are skipped.
			while (obj == null && list.Count > 0)
			{
				obj = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
			}
		}
		if (obj == null)
		{
			obj = Make(prefab);
		}
		
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		obj.Activate();
		return obj;
	}
	
	/// <summary>
	/// Deactivates obj and keeps it for the next Draw of its prefab; returning it twice keeps it
	/// once.
	/// </summary>
	public void Return(PoolableObject obj)
	{
		if (obj == null)
		{
			return;
		}
		
		obj.DeActivate();
		
		List<PoolableObject> list = ListFor(KeyOf(obj));
		if (!list.Contains(obj))
		{
			list.Add(obj);
		}
	}
	
	private List<PoolableObject> ListFor(string key)
	{
		List<PoolableObject> list;
		if (!available.TryGetValue(key, out list))
		{
			list = new List<PoolableObject>();
			available[key] = list;
		}
		return list;
	}
	
	private PoolableObject Make(PoolableObject prefab)
	{
		PoolableObject obj = (PoolableObject)Instantiate(prefab);
		obj.guid = KeyOf(prefab);
		obj.Create();
		return obj;
	}
	
	private static string KeyOf(PoolableObject obj)
	{
		if (string.IsNullOrEmpty(obj._guid))
		{
			return obj.name;
		}
		return obj._guid;
	}
}
