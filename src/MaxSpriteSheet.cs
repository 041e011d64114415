/*
 * Serializable grid sizes and a start and end cell for a sprite sheet, holding data only.
 */
using UnityEngine;

[System.Serializable]
public class MaxSpriteSheet {
	public int colCount = 0;
	public int rowCount = 0;
	public int rowNumber = 0;
	public int colNumber = 0;
	public int startCell = 0;
	public int endCell = 0;		
}
