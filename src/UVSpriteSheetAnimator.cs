using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one cell of a sprite sheet texture at a time by setting the material's texture scale to
/// one cell and its offset to the cell shown. Cells are numbered from the top left, row by row.
/// Named animations (SpriteSheetAnim) step through a range of cells in game time, so they stop
/// while the game is frozen; a clamp animation holds its last cell, a loop starts over.
/// </summary>
public class UVSpriteSheetAnimator : MonoBehaviour
{
	public int colCount = 1;
	public int rowCount = 1;
	public List<SpriteSheetAnim> animations = new List<SpriteSheetAnim>();
	
	private SpriteSheetAnim current;
	private float startTime;
	private int shownIndex = -1;
	
	void Start()
	{
		if (shownIndex < 0)
		{
			ShowFrameWithIndex(0);
		}
	}
	
	public void Play(string animName)
	{
		current = null;
		for (int i = 0; i < animations.Count; i++)
		{
			if (animations[i] != null && animations[i].name == animName)
			{
				current = animations[i];
				break;
			}
		}
		if (current == null)
		{
			Debug.Log("UVSpriteSheetAnimator: no animation " + animName + " on " + name);
			return;
		}
		
		startTime = Time.time;
		ShowCell(current.startFrameIndex);
	}
	
	/// <summary>
	/// Shows one cell and stops any animation running.
	/// </summary>
	public void ShowFrameWithIndex(int index)
	{
		current = null;
		ShowCell(index);
	}
	
	void Update()
	{
		if (current == null)
		{
			return;
		}
		
		int frames = Mathf.Max(current.endFrameIndex - current.startFrameIndex, 0);
		int step = frames;
		if (current.timePerFrame > 0)
		{
			step = (int)((Time.time - startTime) / current.timePerFrame);
		}
		
		if (current.wrapMode == SpriteSheetAnim.WrapMode.loop)
		{
			step = step % (frames + 1);
		}
		else if (step >= frames)
		{
			// A clamp animation ends on its last cell.
			ShowCell(current.endFrameIndex);
			current = null;
			return;
		}
		ShowCell(current.startFrameIndex + step);
	}
	
	private void ShowCell(int index)
	{
		if (colCount < 1 || rowCount < 1)
		{
			return;
		}
		index = Mathf.Clamp(index, 0, colCount * rowCount - 1);
		if (index == shownIndex)
		{
			return;
		}
		shownIndex = index;
		
		if (renderer == null)
		{
			return;
		}
		int col = index % colCount;
		int row = index / colCount;
		// Texture coordinates start at the bottom, so the top row has the highest offset.
		Vector2 scale = new Vector2(1.0f / colCount, 1.0f / rowCount);
		Vector2 offset = new Vector2(col * scale.x, 1.0f - (row + 1) * scale.y);
		renderer.material.SetTextureScale("_MainTex", scale);
		renderer.material.SetTextureOffset("_MainTex", offset);
	}
}
