/*
 * In Awake, makes physics ignore contacts between this object's collider and each collider in
 * ignoreList. The object needs a collider of its own.
 */
using UnityEngine;

public class IgnoreCollisionsList : MonoBehaviour {

	public Collider[] ignoreList;
	// Use this for initialization
	void Awake () 
	{
        if (ignoreList != null && ignoreList.Length > 0)
        {
            foreach (Collider col in ignoreList)
            {
                Physics.IgnoreCollision(this.collider, col);
            }
        }
	}
	
}
