/*
 * Each frame, mirrors this renderer's main texture horizontally to match the parent TheMonster's
 * dir.
 */
using UnityEngine;

public class ChangePauseDirMonster : MonoBehaviour {
	TheMonster monster;
	
	void Start () {
		monster = (TheMonster)transform.parent.GetComponent(typeof(TheMonster));
	}

	void Update () {
		renderer.material.SetTextureScale("_MainTex", new Vector2(monster.dir, 1));

	}
}
