using UnityEngine;

/// <summary>
/// Draws a jagged bolt through positions with the LineRenderer on its object. Every segment is
/// split into a few pieces whose inner points jump sideways at random each frame, so the bolt
/// flickers. The owner (MechaAmmo) moves the end points.
/// </summary>
public class LightningRenderer : MonoBehaviour
{
	public Vector3[] positions = new Vector3[0];
	
	// Pieces per segment, and the largest sideways jump as a fraction of the segment's length.
	private const int PIECES = 6;
	private const float JITTER = 0.08f;
	
	private LineRenderer line;
	
	void LateUpdate()
	{
		if (line == null)
		{
			line = (LineRenderer)GetComponent(typeof(LineRenderer));
			if (line == null)
			{
				return;
			}
		}
		
		if (positions == null || positions.Length == 0)
		{
			line.SetVertexCount(0);
			return;
		}
		
		line.SetVertexCount((positions.Length - 1) * PIECES + 1);
		int vertex = 0;
		for (int i = 0; i < positions.Length - 1; i++)
		{
			Vector3 from = positions[i];
			Vector3 to = positions[i + 1];
			Vector3 along = to - from;
			// Sideways in the play plane.
			Vector3 side = new Vector3(-along.y, along.x, 0);
			
			for (int p = 0; p < PIECES; p++)
			{
				Vector3 point = from + along * ((float)p / PIECES);
				if (p > 0)
				{
					point += side * Random.Range(-JITTER, JITTER);
				}
				line.SetPosition(vertex, point);
				vertex++;
			}
		}
		line.SetPosition(vertex, positions[positions.Length - 1]);
	}
}
