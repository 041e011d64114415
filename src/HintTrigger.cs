/*
 * Tracks whether the object held in GameHandler.instance.max is inside this trigger collider,
 * setting ShowHint on entry and clearing it on exit, and draws a hint icon at this position in the
 * editor.
 */
using UnityEngine;

public class HintTrigger : MonoBehaviour
{
    public enum ButtonHint
    {
        JUMP,
        DRAW,
        PAUSE
    }
    public ButtonHint hint;
    bool ShowHint;

    private void OnTriggerEnter(Collider other)
    {
        // Only that exact GameObject reference toggles the flag; every other collider entering the
        // trigger is ignored.
        if (other.gameObject == GameHandler.instance.max)
        {
            ShowHint = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == GameHandler.instance.max)
        {
            ShowHint = false;
        }
    }

    private void Update()
    {
    }
    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Hint Icon.tif");
    }
}
