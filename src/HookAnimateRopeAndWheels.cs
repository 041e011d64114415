/*
 * Makes a rope and two wheels look driven by the hook's sideways motion. Each frame the rope
 * texture scrolls and both wheels spin by amounts proportional to the x velocity of the hook's
 * rigidbody. Nothing moves while the game is frozen or time is stopped.
 */
using UnityEngine;


public class HookAnimateRopeAndWheels : MonoBehaviour
{
    public GameObject rope;
    public GameObject hook;
    public GameObject wheel1;
    public GameObject wheel2;


    public float ropeModder = 0;
    public bool invert;
    private Vector2 curOffset = Vector2.zero;
    private int inverseDir = 1;


    // Use this for initialization
    private void Start()
    {
        // A y rotation of 180 degrees mirrors the object, so the rope scroll and the wheel spin
        // both reverse.
        if ((int) (transform.rotation.eulerAngles.y) == 180)
        {
            inverseDir = -1; // meaning, set to "negative rotation direction"
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if ((GameHandler.instance == null) || GameHandler.instance.freezeMode || Time.timeScale == 0)
        {
            return;
        }


        // invert flips only the rope direction, not the wheels.
        int ropeDir = invert ? (inverseDir*-1) : inverseDir;
        curOffset.x -= 0.15f*(1 + ropeModder)*Time.deltaTime*hook.rigidbody.velocity.x*ropeDir;
        rope.renderer.material.SetTextureOffset("_MainTex", curOffset);

        wheel1.transform.Rotate(new Vector3(0, 0, -hook.rigidbody.velocity.x*10*inverseDir*Time.deltaTime));
        wheel2.transform.Rotate(new Vector3(0, 0, -hook.rigidbody.velocity.x*10*inverseDir*Time.deltaTime));
    }
}
