using UnityEngine;

/// <summary>
/// Marks an object that the camera may be pointed at during a scripted sequence; it is handed to
/// CameraScroller.SetTargetAttributes together with the target. It holds no settings of its own.
/// </summary>
public class CameraTargetAttributes : MonoBehaviour
{
}
