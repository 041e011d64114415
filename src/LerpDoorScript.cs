/*
 * Eases the door's rigidbody each frame toward its parent's position, raised by openPos on Y while
 * open; OnActivate flips that target and restarts timer t.
 */
using UnityEngine;

public class LerpDoorScript : MonoBehaviour {

    public float openPos;
    private Vector3 openPosition;

    public float t;
    private float lastTime;

    private bool useLocalPOS = false;


    public int selPOS;

    public int i = 1;

    private Vector3 nextPos;


    public int endPause;
    private int pausing = 0;
    private bool paused = false;

    public bool open = false;
    void Start () {
        openPosition = new Vector3(0, openPos, 0);

	}

    void OnEnable()
    {
        t = 0;
    }
	void FixedUpdate () {
    
	}

    


	// Update is called once per frame
	void Update () {

        // lerp from the end point to beginning point and from the beginning point to end point
        if (t < 1)
        {
            t += Time.deltaTime;
   
        }


        if(open){
            // Lerping from the current position gives an easing approach: at t = 0.5 the door
            // covers 10% of the remaining gap that frame.
            nextPos = Vector3.Lerp(this.transform.position, this.transform.parent.position + openPosition, t * 0.2f);
        }else{
            nextPos = Vector3.Lerp(this.transform.position, this.transform.parent.position, t * 0.2f);
        }


        Debug.Log("NEXT POS: " + this.transform.parent.position + openPosition);
		rigidbody.MovePosition(nextPos);
	}

    public void OnActivate()
    {
        open = !open;
        // Zeroing t makes the first steps toward the new target small again.
        t = 0;
    }
}
