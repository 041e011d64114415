/*
 * Flies an ink blob into the pen along a shrinking spiral over one second of real time, leaving a
 * MagicParticles trail behind it. Near the end it spawns the suck effect on the pen end and
 * credits inkAmount to the pen, then destroys itself.
 */
using UnityEngine;

public class InkFollowPen : MonoBehaviour {
#pragma warning disable 0649 
	public Pen pen;
#pragma warning restore 0649 	
	private Transform penEnd;
	private Vector3 startPos = Vector3.zero;
	private float startTime;
	private float duration = 1;
	private float curTime;
	private Vector3 targetPos;
	private Vector3 dVector;
	
	private float circleSize;
	private float rotDir;
	
	private float dTime;
	private float lastTime;
	public float inkAmount;
#pragma warning disable 0649 
	public GameObject suckParticle;
#pragma warning restore 0649 	
	public bool suckInstatiated = false;

#pragma warning disable 0414
    private MagicParticles mp;
#pragma warning restore 0414
	private Vector3 lastPos;
	
	// Use this for initialization
	void Start () {

        mp = GetComponent<MagicParticles>();
		pen = GameHandler.instance.penScript;
		penEnd = GameHandler.instance.penEnd.transform; 
		startTime = Time.realtimeSinceStartup;
		dVector = targetPos - startPos;
		curTime = 0;
		circleSize = Random.RandomRange(10.0f,50.0f);
		// Random.RandomRange with integer arguments excludes the maximum, so this gives -1 or 1.
		rotDir = Random.RandomRange(0,2) * 2 - 1;
		lastTime = Time.realtimeSinceStartup;
		lastPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Uses real time rather than Time.deltaTime, so the blob keeps moving while the game is
		// paused.
		dTime = Time.realtimeSinceStartup-lastTime;
		lastTime = Time.realtimeSinceStartup;
		// The target circles the pen end with a radius that shrinks to zero over duration, making
		// one full turn in rotDir's direction. With circleSize 20 at curTime 0.5, the offset is 10
		// units at angle pi.
		Vector3 penEndPos = pen.penPosition+penEnd.localPosition+new Vector3(circleSize*(1-curTime/duration)*Mathf.Cos(curTime/duration*2*Mathf.PI*rotDir),circleSize*(1-curTime/duration)*Mathf.Sin(curTime/duration*2*Mathf.PI*rotDir),0);
		// Restarting the ease from the current position every frame makes the blob chase the
		// moving target instead of following a fixed path.
		startPos = transform.position;
		dVector = penEndPos - transform.position;
		if(curTime>duration + 0.1f){
			Destroy(this.gameObject);
		}
		// Fires once, at 0.8 seconds, guarded by suckInstatiated.
		if(curTime>(duration-0.2f) && !suckInstatiated){
			suckInstatiated = true;
			GameObject ps = (GameObject)Instantiate(suckParticle, Vector3.zero, Quaternion.identity);
			ps.transform.parent = pen.penEnd.transform;
			ps.transform.localPosition = Vector3.zero;
			pen.ReplenishInk(inkAmount, true);
		}

        transform.localPosition = new Vector3(Tween.easeInRegular(curTime, startPos.x, dVector.x, duration),
                                                                           Tween.easeInRegular(curTime, startPos.y, dVector.y, duration),
                                                                           Tween.easeInRegular(curTime, startPos.z, dVector.z, duration));
		curTime += dTime;
		if(curTime + dTime > duration){
			transform.position = pen.penPosition;
		}

		mp.AddParticle(transform.position, lastPos);
		lastPos = transform.position;
	}
}
