using UnityEngine;

/// <summary>
/// Rotates back and forth around z each time it is activated, stopping at the limits.
/// </summary>
public class LaserRotater : MonoBehaviour {

    public float maxRotation;
    public float rotationSpeed;

    private Vector3 startRotation;

    private Vector3 currentAngle;
    private bool isRotating;

    /// <summary>
    /// Starts at -1 so the first activation flips it to +1.
    /// </summary>
    private int rotationDir = -1;

	// Use this for initialization
	void Start () {
        startRotation = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
	    
        if(isRotating)
        {
            currentAngle = transform.eulerAngles + (Vector3.forward * rotationSpeed * Time.deltaTime * rotationDir);
            
            // Keeps z in the range 0 to 360 so it can be compared with the start angle.
            if (currentAngle.z > 360)
                currentAngle.z -= 360;
            
            if (currentAngle.z < 0)
                currentAngle.z = 360 + currentAngle.z;

            transform.eulerAngles = currentAngle;

            // Stops once past maxRotation from the start or back below the start angle, and sits
            // on the limit it passed, so the next turn back starts inside the range.
            if (currentAngle.z - startRotation.z > maxRotation || currentAngle.z < startRotation.z)
            {
                isRotating = false;
                transform.eulerAngles = new Vector3(currentAngle.x, currentAngle.y, startRotation.z + (rotationDir > 0 ? maxRotation : 0));
            }
        }
	}

    public void OnActivate()
    {
        if(!isRotating)
        {
            isRotating = true;
        }

        // Every activation reverses direction, including one that comes while still rotating.
        rotationDir *= -1;
    }
}
