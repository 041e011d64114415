using UnityEngine;

/// <summary>
/// Empty component; the constructor and hooks do nothing.
/// </summary>
public class HintTexts : MonoBehaviour 
{
    public HintTexts()
    {

    }
    
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
