/*
 * Shows the renderer's first material in normal play and its last material while the game's freeze
 * mode is on, and can hide the renderer in either state. Start caches the material array, cuts the
 * renderer down to one slot and registers with Message for "freeze". Update then polls
 * GameHandler.instance.freezeMode and calls OnFreeze or OnDefrost only when the mode differs from
 * usingFreezeModeProperties, so each switch is applied once.
 */
using UnityEngine;

public class PauseMaterialSwap : MonoBehaviour {

    public bool hideOnPause = false;
	public bool hideOnPlay = false;

    float transitionSpeed = 0.25f;
	float transitionDelay = 0;
    float defrostCounter = 2;
    float freezeCounter = 0;

	public bool shadersSwappedFreeze = false;
	public bool shadersSwappedDefrost = false;
	float startTime = 0, dTime = 0;

	public int wiiTextureWidth = 0;
	public int wiiTextureHeight = 0;
	public int pcTextureWidth = 0;
	public int pcTextureHeight = 0;
    Color origColor = new Color();
    Color origColor2 = new Color();

    bool isFrozen = false;

    int lastFrozenIndex = 0;

	public bool useSharedmaterials = false;
	public Material[] mats;

    public bool takeMaterials = false;

	private bool usingFreezeModeProperties = false;
	
	void Start() {
		
		// The inspector value is overwritten here, so mats is always read from sharedMaterials and
		// the renderer.materials branch below is never taken.
		useSharedmaterials = true;

		if (!Application.isPlaying) {
			return;
		}

        Message.Instance.Listen("freeze", this);

		// Take all materials.
		if (useSharedmaterials) {
			mats = renderer.sharedMaterials;
		}
		else {
			mats = renderer.materials;
		}
		
		if (mats == null)
			mats = renderer.sharedMaterials;
		
		// Delete all materials excluding first.
		renderer.sharedMaterials = new Material[1];

        if (hideOnPlay) {
            renderer.enabled = false;
        }

		// Insert first material.
		renderer.sharedMaterial = mats[0];
		
		if (GameHandler.instance.freezeMode) {
			OnFreeze();
		}
	}

    public void OnEnable() {
        if (hideOnPlay) {
            renderer.enabled = false;
        }
    }

	public void OnFreeze() {
		// This is set before the early return below, so Update won't call OnFreeze again even when
		// no material could be applied.
		usingFreezeModeProperties = true;
		
		if (hideOnPause) {
			renderer.enabled = false;	
		} else {

			renderer.enabled = true;

			// Set last material.
			if (mats != null && mats.Length > 0 && mats[mats.Length-1] != null)
				renderer.sharedMaterial = mats[mats.Length-1];
			
			if(renderer.sharedMaterial == null) {
				return;
			}

			// The frozen material is made fully opaque. Because it is a shared material, the alpha
			// change reaches every renderer that uses it.
			if (renderer.sharedMaterial.color.a != 1) {
				Color newColor = renderer.sharedMaterial.color;
				newColor.a = 1;
				renderer.sharedMaterial.color = newColor;
			}
		}

	}
	
	public void OnDefrost() {
		usingFreezeModeProperties = false;
			
		if (hideOnPlay) {
			renderer.enabled = false;
		}
		else {
			renderer.enabled = true;
			
			// This restores the first material cached in Start.
			if (mats != null && mats.Length > 0)
				renderer.sharedMaterial = mats[0];
		}
	}
		
	void Update () {	
		if (GameHandler.instance == null)
			return;

		if (GameHandler.instance.freezeMode) {
			if (!usingFreezeModeProperties) {
				OnFreeze();
			}
			
		} 
		else if (usingFreezeModeProperties) {
			OnDefrost();
		}

	}
}
