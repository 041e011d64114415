/*
 * Each frame, mirrors this renderer's main texture to match dir on the parent's
 * MonsterDummyScript, which Start looks up once.
 */
using UnityEngine;

public class ChangePauseDirMonsterDummy : MonoBehaviour {
	MonsterDummyScript monster;
	
	void Start () {
		monster = (MonsterDummyScript)transform.parent.GetComponent(typeof(MonsterDummyScript));
	}

	void Update () {
		renderer.material.SetTextureScale("_MainTex", new Vector2(monster.dir, 1));
	}
}
