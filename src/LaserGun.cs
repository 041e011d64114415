using UnityEngine;
using System.Collections.Generic;

public class LaserGun : MonoBehaviour {
	public LaserAmmo ammoPrefab;
	public float speed;
	public float length;
	public float maxTravelDistance;
	
	/// <summary>
	/// The pool only grows and keeps every beam ever made.
	/// </summary>
	List<LaserAmmo> ammoList = new List<LaserAmmo>();
	
	void Start() {
		// Premake some ammo that will be inactive initially
		for(int i = 0; i < 4; ++i) {
			LaserAmmo laser = (LaserAmmo)Instantiate(ammoPrefab);
			laser.Deactivate();
			ammoList.Add(laser);
		}
	}
	
	/// <summary>
	/// Uses the values set in the inspector.
	/// </summary>
	public void Fire() {
		Fire(speed, length, maxTravelDistance);
		
	}
	
	public void Fire(float _speed, float _length, float _maxTravelDistance) {
		LaserAmmo ammo = GetAvailableAmmo();
		
		if (ammo == null) {
			ammo = (LaserAmmo)Instantiate(ammoPrefab);

			// Add to our ammo list, will remain there forevermore
			ammoList.Add(ammo);
		}
		
		// Fire with a set underlying velocity
		ammo.Fire(_speed, _length, _maxTravelDistance, transform);
	}
	
	LaserAmmo GetAvailableAmmo() {
		for(int i = 0; i < ammoList.Count; ++i) {
			if (!ammoList[i].isActive) {
				return ammoList[i];
			}
		}
		return null;
	}
}
