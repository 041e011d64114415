/*
 * When OnSceneGUI is invoked, rounds this object's position to the nearest multiple of 10 on each
 * axis, so (14, 26, -7) becomes (10, 30, -10).
 */
using UnityEngine;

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
        Vector3 newPosition = transform.position;
        newPosition.x = Mathf.Round(newPosition.x / x) * x;
        newPosition.y = Mathf.Round(newPosition.y / y) * y;
        newPosition.z = Mathf.Round(newPosition.z / z) * z;
        transform.position = newPosition;
    }
}
