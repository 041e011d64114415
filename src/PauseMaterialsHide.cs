/*
 * Hides the renderer while the game is in freeze mode and shows it otherwise, checking the mode on
 * enable and switching in OnFreeze and OnDefrost.
 */
using UnityEngine;

public class PauseMaterialsHide : MonoBehaviour {
	
	void Start () {

        if (!Application.isPlaying) {
           return;
        }

		Message.Instance.Listen("freeze", this);
	}	
	
	public void OnEnable() {
        if (GameHandler.instance == null)
            return;

		if (GameHandler.instance.freezeMode) {
			renderer.enabled = false;
		}
		else {
			renderer.enabled = true;
		}
	}
	
	public void OnFreeze() {	
		renderer.enabled = false;
	}
	
	public void OnDefrost() {	
		renderer.enabled = true;
	}
}
