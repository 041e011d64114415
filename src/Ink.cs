/*
 * Shows the pen's remaining ink by shrinking this mesh along local z and shifting it by the lost
 * share of its size. Start records the starting scale, position and mesh extent. Update rescales
 * only when RemainingInk has changed and the pen is shown. The renderer is shown only when at
 * least 5 ink units remain.
 */
using UnityEngine;
[RequireComponent(typeof(MeshFilter))]
public class Ink : MonoBehaviour
{

    public Pen pen;
    private Vector3 startScale;
    private Vector3 startPosition;
    private float inkSize;
    MeshFilter mf;
    private float oldInkAmnt= -1;
	// Use this for initialization
	void Start ()
	{

	    startPosition = transform.localPosition;
	    startScale = transform.localScale;

	    mf = GetComponent(typeof (MeshFilter)) as MeshFilter;
	    // Length of the mesh bounds' max corner, used as the distance to shift as ink runs out.
	    inkSize = mf.mesh.bounds.max.magnitude;
        renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        // Skipping unchanged values avoids rewriting the transform every frame.
        if (oldInkAmnt == pen.RemainingInk  || pen.hidePen) return;
	    float inkAmount = Mathf.Clamp(pen.RemainingInk,0,1);



        // Fewer than 5 units of capacity left unused hides the gauge.
        if (pen.inkCapacity - pen.inkUsed < 5)
        {
            renderer.enabled = false;
        }
        else
        {
            renderer.enabled = true;
        }

        // For example, inkAmount 0.25 with startScale.z 2 gives scaleZ 0.5 and moves z by 0.75 ×
        // inkSize.
        float scaleZ = startScale.z * inkAmount;
        float transformZ = startPosition.z + inkSize * (1 - inkAmount);
        transform.localScale = new Vector3(startScale.x, startScale.y, scaleZ);
        transform.localPosition = new Vector3(startPosition.x , startPosition.y, transformZ);
        oldInkAmnt = pen.RemainingInk;
	}
    public void ShowInk()
    {
        if (pen.inkCapacity - pen.inkUsed < 5)
        {
            renderer.enabled = false;
        }
        else
        {
            renderer.enabled = true;
        }
    }
    /// <summary>
    /// Hide no matter what
    /// </summary>
    public void HideInk()
    {
        renderer.enabled = false;
    }

}
