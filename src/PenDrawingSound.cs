/*
 * Drives three pen sounds from the Pen on the same object: its own looping AudioSource plays while
 * the pen draws and keeps moving, a looping suck sound fades in while the delete button is held,
 * and a one-shot delete sound plays through PlayDeleteSound. Update measures the pen's movement
 * each frame and counts consecutive still frames to decide when drawing has paused.
 */
using UnityEngine;

public class PenDrawingSound : MonoBehaviour {

	public AudioClip deleteSound;
	GameObject GOdeleteSound;
	
	public AudioClip wiimoteDrawingSound;	
	
	GameObject suckSound;
	public AudioClip suck;
	/// <summary>
	/// Fade-in cap for the suck sound; at 0.01 per frame it reaches 0.1 in about ten frames.
	/// </summary>
	float suckVol = 0.1f;
	
	Pen pen;

	Audio audioScript;
	Audio audioScript1;
	
	Vector3 lastPenposition;
	
	float penMovement;
	
	public float DrawingTreshold = 0.15f;
	
	/// <summary>
	/// Consecutive frames with movement below DrawingTreshold; movement exactly equal to the
	/// threshold leaves it unchanged.
	/// </summary>
	int zeroCnt;
	
	/// <summary>
	/// With a value of 5 the drawing sound stops on the fifth still frame, because zeroCnt 5 is no
	/// longer below 5.
	/// </summary>
	public int zoroCntTresh;
	
	
	void Start () {
		
		GOdeleteSound = new GameObject("deleteSound");
		GOdeleteSound.transform.position = gameObject.transform.position;
		GOdeleteSound.transform.parent = this.transform;
		GOdeleteSound.AddComponent("AudioSource");
		GOdeleteSound.audio.clip = deleteSound;
        GOdeleteSound.audio.volume = 0.2f;
		GOdeleteSound.audio.playOnAwake = false;
		
		suckSound = new GameObject("suckSound");
		suckSound.transform.position = gameObject.transform.position;
		suckSound.transform.parent = this.transform;
		suckSound.AddComponent("AudioSource");
		suckSound.audio.clip = suck;
		suckSound.audio.loop = true;
		suckSound.audio.playOnAwake = false;
		suckSound.audio.volume = 0.1f;

		// Start expects a Pen and an AudioSource on this object.
		pen = (Pen) GetComponent(typeof(Pen));
		
		audio.loop = true;
		audio.playOnAwake = false;
		        
	}

    void Update()
    {
        // Outside a game the sounds stop and no movement tracking runs, so lastPenposition stays
        // stale until play resumes.
        if (GameHandler.instance != null && !GameHandler.instance.inGame)
        {
            GOdeleteSound.audio.Stop();
            audio.Stop();
            suckSound.audio.Stop();
            return;
        }

        penMovement = (pen.penPosition - lastPenposition).magnitude;

        lastPenposition = pen.penPosition;

        if (penMovement < DrawingTreshold) zeroCnt++;

        if (penMovement > DrawingTreshold) zeroCnt = 0;

        if (pen.drawState == Pen.DrawStates.Drawing && zeroCnt < zoroCntTresh)
        {
            // Checking isPlaying keeps the loop from restarting every frame.
            if (!audio.isPlaying) audio.Play();
        }
        else
        {
            audio.Stop();
        }

        if (pen.drawState == Pen.DrawStates.Idle)
        {
            audio.Stop();
        }

        if (pen.IsDeleteButtonDown())
        {
            if (!suckSound.audio.isPlaying) suckSound.audio.Play();
            if (suckSound.audio.volume < suckVol) suckSound.audio.volume += 0.01f;
        }
        else
        {
            suckSound.audio.Stop();
            // Reset to 0 on release so the next press fades in from silence again.
            suckSound.audio.volume = 0;
        }
    }
	
	/// <summary>
	/// Does not restart a delete sound that is still playing, so rapid calls don't retrigger it.
	/// </summary>
	public void PlayDeleteSound(){
		if(!GOdeleteSound.audio.isPlaying){
			GOdeleteSound.audio.Play();
		}
	}
	
}
