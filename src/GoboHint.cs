/*
 * Keeps a hint graphic, the first child of this object, hidden from Start on; ShowHint shows it
 * and hands HideHint's name and hideAfterSecs to Tools.Invoke, and HideHint hides it again.
 */
using UnityEngine;

public class GoboHint : MonoBehaviour 
{

    private GameObject hintGfx;
    public float hideAfterSecs;

	// Use this for initialization
	void Start () 
    {
        hintGfx = transform.GetChild(0).gameObject;
        hintGfx.active = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
    
    public void ShowHint()
    {
        Debug.Log("SHOW HINT " + Time.realtimeSinceStartup);
        hintGfx.active = true;
        Tools.Invoke("HideHint", hideAfterSecs, gameObject);
    }
    
    public void HideHint()
    {
        hintGfx.active = false;
    }
    
    void OnDisable()
    {
        StopAllCoroutines();
    }

}
