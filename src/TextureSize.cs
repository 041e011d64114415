/*
 * Holds two texture sizes set in the inspector, with no logic of its own.
 */
using UnityEngine;

public class TextureSize : MonoBehaviour {

	public int WiiTextureSize;
	public int PcTextureSize;
}
