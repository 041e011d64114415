using UnityEngine;

/// <summary>
/// The state of the PlayStation Move controller, kept in statics so input, cursor and pen can read
/// it anywhere. MenuHandler adds it once; CalibrateScreen fills in the calibration, and the
/// platform's Move layer writes movePos and moveRotationForward. On other platforms the values
/// stay at their defaults.
/// </summary>
public class Ps3MoveInfo : MonoBehaviour
{
	// Calibration: the screen's size in Move units, and the Move position at the screen's centre.
	public static float sreenWidthInMoveUnits = 160.0f;
	public static float sreenHeightInMoveUnits = 90.0f;
	public static Vector3 center = Vector3.zero;
	public static bool configured = false;
	
	/// <summary>
	/// Where the Move points, in screen pixels.
	/// </summary>
	public static Vector3 movePos = Vector3.zero;
	
	public static Quaternion moveRotationForward = Quaternion.identity;
	
	/// <summary>
	/// Tilt of the controller in degrees, 0..360, read from moveRotationForward every frame.
	/// </summary>
	public static float moveEulerAngleX = 0.0f;
	public static float moveEulerAngleY = 0.0f;
	
	void Awake()
	{
		// Until the controller reports, it points at the middle of the screen.
		movePos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
		UpdateAngles();
	}
	
	void Update()
	{
		UpdateAngles();
	}
	
	private static void UpdateAngles()
	{
		Vector3 euler = moveRotationForward.eulerAngles;
		moveEulerAngleX = euler.x;
		moveEulerAngleY = euler.y;
	}
}
