using UnityEngine;

/// <summary>
/// A flat pane on Max that plays a sprite sheet over him: "MaxDieAnimation" and
/// "MaxSpawnAnimation". Play shows the pane and steps through the cells startCell..endCell of
/// spriteSheet; at the end the pane hides itself and sends messageOnComplete to Max, its parent
/// ("DeathAnimationComplete", which starts the fade and the retry, or "SpawnAnimationDone").
/// It runs in real time, because Max's death freezes the game while the animation plays.
/// </summary>
public class PaneAnimation : MonoBehaviour
{
	/// <summary>
	/// The grid and the range of cells played; rowNumber and colNumber follow the cell shown.
	/// </summary>
	public MaxSpriteSheet spriteSheet = new MaxSpriteSheet();
	public float timePerFrame = 0.05f;
	public string messageOnComplete = "";
	
	private bool playing = false;
	private float startTime;
	
	public void Play()
	{
		if (renderer != null)
		{
			renderer.enabled = true;
		}
		playing = true;
		startTime = Time.realtimeSinceStartup;
		ShowCell(spriteSheet.startCell);
	}
	
	public void Hide()
	{
		playing = false;
		if (renderer != null)
		{
			renderer.enabled = false;
		}
	}
	
	void Update()
	{
		if (!playing)
		{
			return;
		}
		
		int cell = spriteSheet.endCell;
		if (timePerFrame > 0)
		{
			cell = spriteSheet.startCell + (int)((Time.realtimeSinceStartup - startTime) / timePerFrame);
		}
		
		if (cell > spriteSheet.endCell)
		{
			Hide();
			if (messageOnComplete != null && messageOnComplete.Length > 0)
			{
				GameObject receiver = transform.parent != null ? transform.parent.gameObject : gameObject;
				receiver.SendMessage(messageOnComplete, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		ShowCell(cell);
	}
	
	private void ShowCell(int index)
	{
		int cols = Mathf.Max(spriteSheet.colCount, 1);
		int rows = Mathf.Max(spriteSheet.rowCount, 1);
		index = Mathf.Clamp(index, 0, cols * rows - 1);
		spriteSheet.colNumber = index % cols;
		spriteSheet.rowNumber = index / cols;
		
		if (renderer == null)
		{
			return;
		}
		// Cells count from the top left; texture coordinates start at the bottom.
		Vector2 scale = new Vector2(1.0f / cols, 1.0f / rows);
		Vector2 offset = new Vector2(spriteSheet.colNumber * scale.x, 1.0f - (spriteSheet.rowNumber + 1) * scale.y);
		renderer.material.SetTextureScale("_MainTex", scale);
		renderer.material.SetTextureOffset("_MainTex", offset);
	}
}
