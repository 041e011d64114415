using UnityEngine;

/// <summary>
/// Hint shown only in children's mode.
/// </summary>
public class DrawingHint : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Checked every frame, so the hint turns off as soon as the mode is off.
        if (!SaveHandler.Instance.childrensMode)
        {
            gameObject.SetActiveRecursively(false);
        }
	}
}
