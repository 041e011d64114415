/*
 * Fires MechaAmmo from a reusable pool. Start creates four deactivated shots, and Fire reuses the
 * first inactive one, creating and keeping a new one only when all are active. It then launches
 * the shot from this transform; the parameterless Fire uses the inspector values.
 */
using UnityEngine;
using System.Collections.Generic;

public class MechaGun : MonoBehaviour
{
	public MechaAmmo ammoPrefab;
	public float speed;
	public float length;
	public float maxTravelDistance;
	
	List<MechaAmmo> ammoList = new List<MechaAmmo>();
	
	// Use this for initialization
	void Start ()
	{
		for(int i = 0; i < 4; i++)
		{
			MechaAmmo ammo = (MechaAmmo)Instantiate(ammoPrefab);
			ammo.Deactivate();
			ammoList.Add(ammo);
		}
	}
	
	public void Fire()
	{
		Fire(speed, length, maxTravelDistance);
	}
	
	public void Fire(float _speed, float _length, float _maxTravelDistance)
	{				
		MechaAmmo ammo = GetAvailableAmmo();
		
		if(ammo == null)
		{
			ammo = (MechaAmmo) Instantiate(ammoPrefab);
			ammoList.Add (ammo);
		}
			
		ammo.Fire(_speed, _length, _maxTravelDistance, transform);
	}
	
	MechaAmmo GetAvailableAmmo()
	{
		for(int i = 0; i < ammoList.Count; i++)
		{	
			if(!ammoList[i].isActive)
			{				
				return ammoList[i];
			}
		}
		
		return null;
	}
}
