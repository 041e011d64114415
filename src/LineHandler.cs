/*
 * Gathers points in order and returns them as a Vector3 array; Reset starts a new empty list and
 * ForceTrough simply pushes.
 */
using System.Collections;
using UnityEngine;


public class LineHandler {

    private ArrayList points;



    public LineHandler()
    {
        points = new ArrayList();
    }

    public void Reset()
    {
        points = new ArrayList();
        
    }

    public void Push(Vector3 point)
    {
        points.Add(point);
    }
    public void ForceTrough(Vector3 point)
    {
        Push(point);
    }

    public Vector3[] GetPath()
    {
        // The ArrayList holds boxed Vector3 values, so the element type is passed to get a typed
        // array.
        return (Vector3[])points.ToArray(typeof(Vector3));
    }
}
