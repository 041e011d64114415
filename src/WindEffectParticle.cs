/*
 * Moves a spawned object left 2 units per frame along a cosine wave at z 0. It destroys the object
 * once its counter, which starts at 1 and rises by 0.2 each frame, exceeds lifetime.
 */
using UnityEngine;

public class WindEffectParticle : MonoBehaviour 
{
	private float xpos;
	private float ypos;
	private float counter = 1.0f;
	public float lifetime = 2f;

	// Use this for initialization
	void Start () 
	{
		xpos = transform.position.x;
		ypos = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position = new Vector3(xpos, ypos, 0f);
		xpos = xpos - 2;
		ypos = ypos + Mathf.Cos(counter * 0.5f);
		ypos = ypos - 0.5f;
		
		counter = counter + 0.2f;
		if (counter > lifetime)
		{
			Destroy(gameObject);
		}
	}
}
