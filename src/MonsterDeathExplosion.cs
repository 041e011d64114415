/*
 * Plays a three-stage death effect. On the first frame in which time is not paused, it turns on
 * the first emitter and schedules the other two by method name, after waitTime2 and waitTime3.
 */
using UnityEngine;
public class MonsterDeathExplosion : MonoBehaviour
{
    public GameObject exp1;

    public GameObject exp2;

    public GameObject exp3;

    public float waitTime2;

    public float waitTime3;

    private bool activated;


    private void Start()
    {
    }


    private void Update()
    {
        if (Time.timeScale == 0f)
        {
            return;
        }
        if (!activated)
        {
            Exp1();
            Tools.Invoke("Exp2", waitTime2, gameObject);
            Tools.Invoke("Exp3", waitTime3, gameObject);
            // Set after scheduling, so the sequence starts only once.
            activated = true;
        }
    }


    public void Exp1()
    {
        exp1.particleEmitter.emit = true;
    }


    public void Exp2()
    {
        exp2.particleEmitter.emit = true;
    }


    public void Exp3()
    {
        exp3.particleEmitter.emit = true;
    }
}
