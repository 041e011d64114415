/*
 * When GameHandler.instance.max enters this trigger, sets the Metronom to newTempo and, if a clip
 * is given, passes it to MusicLooperWii as the new pause music. Both components are found once in
 * Start through the object names soundController and soundLooper.
 */
using UnityEngine;

public class ChangeMusicTempo : MonoBehaviour {

    public int newTempo = 95;
    public AudioClip newPausemusic;

    private Metronom metronom;
    private MusicLooperWii mlw;

	// Use this for initialization
	void Start () {
        GameObject soundcontroller = GameObject.Find("soundController");
        metronom = (Metronom)soundcontroller.GetComponent(typeof(Metronom));

        GameObject SoundLooper = GameObject.Find("soundLooper");
        mlw = (MusicLooperWii)SoundLooper.GetComponent(typeof(MusicLooperWii));

	}

    private void OnTriggerEnter(Collider collider) {
        if(collider.gameObject == GameHandler.instance.max) {
            metronom.ChangeTempo(newTempo);
            if(newPausemusic != null) {
                mlw.NewPausemusic(newPausemusic);
            }
        }
    }
}
