using UnityEngine;

/// <summary>
/// Destroys its object after lifeTime physics steps, counted in steps rather than seconds.
/// </summary>
public class TimedDestruction : MonoBehaviour
{
	public float lifeTime;

	private int counter;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void FixedUpdate ()
	{
		if(counter > lifeTime)
		{
			Destroy(this.gameObject);
		}

		counter ++;
	}
}
