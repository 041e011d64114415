using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Geometry helpers for the pen.
/// </summary>
public static class Utility
{
	/// <summary>
	/// Douglas-Peucker line simplification: returns a new list with the points of the path that
	/// stray more than epsilon from the simplified line, always keeping the first and last points.
	/// A path of fewer than three points comes back as a copy.
	/// </summary>
	public static List<Vector3> DouglasPeuckerReductionAL(List<Vector3> points, float epsilon)
	{
		if (points == null)
		{
			return new List<Vector3>();
		}
		if (points.Count < 3)
		{
			return new List<Vector3>(points);
		}
		
		bool[] keep = new bool[points.Count];
		keep[0] = true;
		keep[points.Count - 1] = true;
		
		// Ranges still to split, as pairs of first and last index; a stack instead of recursion,
		// so a long stroke cannot overflow it.
		Stack<int> ranges = new Stack<int>();
		ranges.Push(0);
		ranges.Push(points.Count - 1);
		
		while (ranges.Count > 0)
		{
			int last = ranges.Pop();
			int first = ranges.Pop();
			
			float maxDistance = 0;
			int farthest = -1;
			for (int i = first + 1; i < last; i++)
			{
				float distance = DistanceToSegment(points[i], points[first], points[last]);
				if (distance > maxDistance)
				{
					maxDistance = distance;
					farthest = i;
				}
			}
			
			if (farthest != -1 && maxDistance > epsilon)
			{
				keep[farthest] = true;
				ranges.Push(first);
				ranges.Push(farthest);
				ranges.Push(farthest);
				ranges.Push(last);
			}
		}
		
		List<Vector3> result = new List<Vector3>();
		for (int i = 0; i < points.Count; i++)
		{
			if (keep[i])
			{
				result.Add(points[i]);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Distance from p to the segment a-b; when a and b coincide (a closed stroke), the distance to
	/// that point.
	/// </summary>
	private static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
	{
		Vector3 ab = b - a;
		float lengthSqr = ab.sqrMagnitude;
		if (lengthSqr == 0)
		{
			return (p - a).magnitude;
		}
		Vector3 ap = p - a;
		float t = Mathf.Clamp01((ap.x * ab.x + ap.y * ab.y + ap.z * ab.z) / lengthSqr);
		return (p - (a + ab * t)).magnitude;
	}
}
