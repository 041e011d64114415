/*
 * Moves a pickup icon from near the top-left corner of the pen camera's view toward near its
 * top-right corner. Start places it 40 pixels in from the top-left. Each Update recomputes the
 * goal 40 pixels in from the top-right, so the goal follows screen and camera changes.
 */
using System;
using UnityEngine;
public class PickupGotoBulp : MonoBehaviour
{
    private Vector3 startPos;

    private float startTime;

    private float curTime;

    private Vector3 targetPos;

    private Vector3 dVector;

    private float circleSize;

    private float rotDir;

    private float duration = 100f;


    private void Start()
    {
        // Using the camera's negated z as depth puts the point on the world plane z = 0 when the
        // camera looks along +z.
        transform.position = GameHandler.instance.penCam.ScreenToWorldPoint(new Vector3(40f, Screen.height - 40, -GameHandler.instance.penCam.transform.position.z));
        transform.rotation = Quaternion.AngleAxis(180f, Vector3.up);
        startPos = transform.position;
        startTime = Time.realtimeSinceStartup;
        dVector = targetPos - startPos;
        curTime = 0f;
        circleSize = UnityEngine.Random.RandomRange(10f, 100f);
        rotDir = UnityEngine.Random.RandomRange(10f, 10f);
        transform.localScale = new Vector3(0.5f, 0.5f, 1f);
    }


    private void Update()
    {
        Vector3 goalPos = GameHandler.instance.penCam.ScreenToWorldPoint(new Vector3(Screen.width - 40, Screen.height - 40, -GameHandler.instance.penCam.transform.position.z));
        startPos = transform.position;
        dVector = goalPos - transform.position;
        // startPos is reset to the current position each frame, so the Tween call starts from
        // wherever the icon is now.
        transform.localPosition = new Vector3(Tween.easeOutRegular(curTime, startPos.x, dVector.x, duration), Tween.easeInRegular(curTime, startPos.y, dVector.y, duration), Tween.easeInRegular(curTime, startPos.z, dVector.z, duration));
        // The real time since Start.
        curTime = Time.realtimeSinceStartup - startTime;
        // A frame-rate-based pull follows: with a 1/60 s frame, t is 0.1, which closes a tenth of
        // the remaining gap.
        transform.position = Vector3.Lerp(transform.position, goalPos, Time.deltaTime * 6f);
    }
}
