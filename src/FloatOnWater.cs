/*
 * Stores the Rigidbody's mass, drag and angular drag in Awake, in public fields hidden from the
 * Inspector, so that other code can read the starting values.
 */
using UnityEngine;

public class FloatOnWater : MonoBehaviour
{
    [HideInInspector]
    public float origDrag;
    [HideInInspector]
    public float origAngularDrag;
    [HideInInspector]
    public float origMass;

    public void Awake()
    {
        origMass = rigidbody.mass;
        origDrag = rigidbody.drag;
        origAngularDrag = rigidbody.angularDrag;
    }
}
