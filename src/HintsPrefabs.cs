using UnityEngine;

public class HintsPrefabs : MonoBehaviour {
	/// <summary>
	/// Prefab list filled in the inspector.
	/// </summary>
	public GameObject[] prefabs;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
