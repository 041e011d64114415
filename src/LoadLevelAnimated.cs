/*
 * Loads the level_1_1 scene asynchronously from Start and logs when it finishes, logging every
 * frame meanwhile.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelAnimated : MonoBehaviour
{
    IEnumerator Start()
    {
        AsyncOperation async = Application.LoadLevelAsync("level_1_1");
        yield return async;
        Debug.Log("Loading complete");
    }

    void Update()
    {
        Debug.Log("update in loader...");
    }
}
