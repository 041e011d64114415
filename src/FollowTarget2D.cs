/*
 * Keeps this object at an offset from a target: always on x, and on y and z as the follow flags
 * choose. In play mode, Start can pick the target through GameHandler according to defaultTarget.
 * Update and LateUpdate both apply the same placement, so the position is set again after other
 * scripts' Update calls have moved the target that frame.
 */
using UnityEngine;

public class FollowTarget2D : MonoBehaviour {

    public Transform target;
    /// <summary>
    /// Camera means the object that holds GameHandler.instance, and Max means
    /// GameHandler.instance.max.
    /// </summary>
    public enum Target { None, Max, Camera}
    public float xOffset;
    public float yOffset;
    public float zOffset;
    public bool followOnY = true;
    public bool followOnZ = false;
    /// <summary>
    /// None leaves target as it was set in the Inspector.
    /// </summary>
    public Target defaultTarget = Target.None;
    public bool useUpdate = false;
	
	void Start ()
    {
        // Outside play mode Start leaves target alone; in play mode a chosen Camera or Max
        // replaces any Inspector target.
        if(Application.isPlaying)
        {
            if(defaultTarget == Target.Camera)
            {
                target = GameHandler.instance.gameObject.transform;
            }

            if(defaultTarget == Target.Max)
            {
                target = GameHandler.instance.max.transform;
            }
        }
	}

    void LateUpdate()
    {
        if (Application.isPlaying)
        {
            // With no target, the object stays where it is.
            if (target == null)
                return;

            // followOnZ takes priority over followOnY; an axis not followed keeps the object's own
            // value, without its offset.
            if (followOnZ)
            {
                // For example, a target at (10,2,0) with offsets (1,3,-5) gives (11,5,-5) here.
                // With followOnY only, the result is (11,5,own z); with neither flag, it is
                // (11,own y,own z).
                transform.position = new Vector3(target.position.x + xOffset, target.position.y + yOffset, target.position.z + zOffset);
            }
            else if (followOnY)
            {
                transform.position = new Vector3(target.position.x + xOffset, target.position.y + yOffset, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(target.position.x + xOffset, transform.position.y, transform.position.z);
            }
        }
        else
        {
            // When not playing, objects are looked up by the names Camera and Max. GameObject.Find
            // returns null if no object has that name, and reading .transform from it then throws.
            // A set target takes precedence over these lookups.
            Transform editorTarget = null;

            if (defaultTarget == Target.Camera)
            {
                editorTarget = GameObject.Find("Camera").transform;
            }

            if (defaultTarget == Target.Max)
            {
                editorTarget = GameObject.Find("Max").transform;
            }
           
            //still need this bit or the editor will not update the target
            if (target != null)
                editorTarget = target;

            if (editorTarget == null)
                return;

            if (followOnZ)
            {
                transform.position = new Vector3(editorTarget.position.x + xOffset, transform.position.y + yOffset, editorTarget.position.z + zOffset);
            }
            else if (followOnY)
            {
                transform.position = new Vector3(editorTarget.position.x + xOffset, editorTarget.position.y + yOffset, transform.position.z + zOffset);
            }
            else
            {
                transform.position = new Vector3(editorTarget.position.x + xOffset, transform.position.y + yOffset, transform.position.z + zOffset);
            }
        }
    }

    void Update()
    {
		// In play mode this repeats the LateUpdate placement. The branch for when the game is not
		// playing uses only an Inspector target and skips the name lookups.
		if(Application.isPlaying)
        {
            if (target == null)
                return;

            if (followOnZ)
            {
                transform.position = new Vector3(target.position.x + xOffset, target.position.y + yOffset, target.position.z + zOffset);
            }
            else if (followOnY)
            {
                transform.position = new Vector3(target.position.x + xOffset, target.position.y + yOffset, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(target.position.x + xOffset, transform.position.y, transform.position.z);
            }
        }
        else
        {
            Transform editorTarget = null;

            //still need this bit or the editor will not update the target
            if (target != null)
                editorTarget = target;

            if (editorTarget == null)
                return;

            if (followOnZ)
            {
                transform.position = new Vector3(editorTarget.position.x + xOffset, transform.position.y + yOffset, editorTarget.position.z + zOffset);
            }
            else if (followOnY)
            {
                transform.position = new Vector3(editorTarget.position.x + xOffset, editorTarget.position.y + yOffset, transform.position.z + zOffset);
            }
            else
            {
                transform.position = new Vector3(editorTarget.position.x + xOffset, transform.position.y + yOffset, transform.position.z + zOffset);
            }
        }
    }
}
