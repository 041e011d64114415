/*
 * Animates a feedback object and then removes it. After 30 physics steps it starts a slow spin. At
 * ScreenTime steps it spawns red particles, plays a pop sound and restarts its clock. From then on
 * it scales from startScale toward targetScale with a bounce ease over duration seconds of real
 * time, and destroys itself at the end.
 */
using UnityEngine;


public class SecretFeedbackDestroy : MonoBehaviour
{
    public GameObject particleSystemRed;
    public GameObject particleSystemWhite;
    public int ScreenTime = 300;
    private bool destroy;
    private int counter;
    private float startTime, curTime;
    public float duration;
    private float rotVal = 355;
    public Vector3 startScale, targetScale, dVector;
    public AudioClip popSoundSnd;
    private bool soundAdded;
    private bool particleAdded;


    private void Start()
    {
        startTime = Time.realtimeSinceStartup;
        dVector = targetScale - startScale;

        curTime = 0;
    }


    private void FixedUpdate()
    {
        // This counts FixedUpdate calls, so a ScreenTime of 300 is 6 seconds at Unity's default
        // fixed step of 0.02 seconds.
        counter++;

        if (counter > 30)
        {
            // rotVal starts at 355 and grows by 0.05 degrees per step, reaching 360 after 100 more
            // steps.
            transform.rotation = Quaternion.AngleAxis(rotVal, Vector3.forward);
            rotVal += 0.05f;
        }

        if (counter >= ScreenTime)
        {
            if (!particleAdded)
            {
                Instantiate(particleSystemRed, transform.position, transform.rotation);

                Tools.MakeSoundObject(transform.position, popSoundSnd, 200);

                // The bounce is timed from here.
                startTime = Time.realtimeSinceStartup;
                particleAdded = true;
            }
            destroy = true;
        }
        if (destroy)
        {
            if (curTime > duration)
            {
                return;
            }
            transform.localScale = new Vector3(Tween.easeOutBounce(curTime, startScale.x, dVector.x, duration),
                                               Tween.easeOutBounce(curTime, startScale.y, dVector.y, duration),
                                               Tween.easeOutBounce(curTime, startScale.z, dVector.z, duration));
            // The real time since the pop began.
            curTime = Time.realtimeSinceStartup - startTime;
            if (curTime >= duration)
            {
                Destroy(gameObject);
            }
        }
    }
}
