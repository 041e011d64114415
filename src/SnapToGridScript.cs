using UnityEngine;

/// <summary>
/// Rounds the position to the nearest multiple of 10 on each axis, e.g. 14 becomes 10 and 16
/// becomes 20.
/// </summary>
public class SnapToGridScript : MonoBehaviour
{

    public void OnSceneGUI()
    {

        Debug.Log("FLAM");

        // Snap size
        float x = 10;
        float y = 10;
        float z = 10;

        // move platform position according to its current position
        Vector3 newTransform = transform.position;
        newTransform.x = Mathf.Round(newTransform.x / x) * x;
        newTransform.y = Mathf.Round(newTransform.y / y) * y;
        newTransform.z = Mathf.Round(newTransform.z / z) * z;
        transform.position = newTransform;
    }
}
