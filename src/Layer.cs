/*
 * Sets the renderQueue of each of this renderer's materials from layers by index, and any material
 * past the end of layers reuses the last value given. Example: layers {50, 60} on three materials
 * gives 50, 60, 60. Awake always applies the values. Start applies them again only in edit mode,
 * which runs because of ExecuteInEditMode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Layer : MonoBehaviour
{
	public int[] layers = new int[] {50};
	public bool dontShare = false;
	int lastLayer;
	
	public
	void Awake ()
	{
		for (int i = 0; i < renderer.sharedMaterials.Length; i++) {
			if (layers.Length > i) {
				if (renderer.sharedMaterials [i] != null) {
					// With dontShare, renderer.materials is edited, which gives this renderer its
					// own material copies; otherwise the shared material asset changes for every
					// object using it.
					if (dontShare) {
						renderer.materials [i].renderQueue = layers [i];
					} else {
						renderer.sharedMaterials [i].renderQueue = layers [i];
					}
				}
				// Remembered so that materials past the end of layers reuse it; if layers is
				// empty, it stays 0.
				lastLayer = layers [i];
			} else {
				if (renderer.sharedMaterials [i] != null) {
					if (dontShare) {
						renderer.materials [i].renderQueue = lastLayer;
					} else {
						renderer.sharedMaterials [i].renderQueue = lastLayer;
					}
				}
			}
		}
	}

	public
	void Start ()
	{
		for (int i = 0; i < renderer.sharedMaterials.Length; i++) {
			if (layers.Length > i) {
				// Only outside play mode, so in play Awake alone sets the queues.
				if (!Application.isPlaying) {
					if (renderer.sharedMaterials [i] != null) {
						if (dontShare) {
							renderer.materials [i].renderQueue = layers [i];
						} else {
							renderer.sharedMaterials [i].renderQueue = layers [i];
						}
					} else {
						if (renderer.sharedMaterials [i] != null) {
							if (dontShare) {
								renderer.materials [i].renderQueue = layers [i];
							} else {
								renderer.sharedMaterials [i].renderQueue = layers [i];
							}
						}
					}
				}
				lastLayer = layers [i];
			} else {
				if (!Application.isPlaying) {
					if (renderer.sharedMaterials [i] != null) {
						if (dontShare) {
							renderer.materials [i].renderQueue = lastLayer;
						} else {
							renderer.sharedMaterials [i].renderQueue = lastLayer;
						}
					} else {
						if (renderer.sharedMaterials [i] != null) {
							if (dontShare) {
								renderer.materials [i].renderQueue = lastLayer;
							} else {
								renderer.sharedMaterials [i].renderQueue = lastLayer;
							}
						}
					}
				}
			}
		}
	}
}
