/*
 * Serializable settings for one sprite-sheet clip: frame range, seconds per frame, name and wrap
 * mode.
 */
using UnityEngine;

[System.Serializable]
public class SpriteSheetAnim
{
	public int startFrameIndex;
	public int endFrameIndex;
	public float timePerFrame;	
	public string name;
	public enum WrapMode { clamp, loop }
	public WrapMode wrapMode;

	public float length	{	get{ return timePerFrame * (endFrameIndex - startFrameIndex);} }
	
}
