/*
 * Spawns a copy of gameObj at this object's position whenever GameHandler.instance.max enters it
 * as a trigger or hits it as a solid body. Every contact spawns another copy, and each copy keeps
 * gameObj's rotation.
 */
using UnityEngine;

public class InstantiateOnCollision : MonoBehaviour {

    public GameObject gameObj;
	
	void OnTriggerEnter(Collider other) 
	{
        if (other.gameObject == GameHandler.instance.max)
        {
            GameObject go = (GameObject)Instantiate(gameObj);
            go.transform.position = transform.position;
        }
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject == GameHandler.instance.max)
        {
            GameObject go = (GameObject)Instantiate(gameObj);
            go.transform.position = transform.position;
        }
    }
}
