/*
 * Shows the secret count on a spawned indicator. The count first reads one less than Score.secrets
 * and, after waitForTime, shows the current value. For example, 2/5 becomes 3/5.
 */
using UnityEngine;


public class SecretFeedback : MonoBehaviour
{
    private ChangeText text;
    public AudioClip countClip;

    public GameObject prefab;
    private Score score;
    public float waitForTime = 20;

    private void Start()
    {
        score = GameHandler.instance.score;
        text = (ChangeText) transform.GetComponentInChildren(typeof (ChangeText));
        text.text = (score.secrets - 1) + "/" + score.maxSecrets;


        Tools.Invoke("CountToggleDelay", waitForTime, gameObject);
    }

    public void CountToggleDelay()
    {
        text.text = score.secrets + "/" + score.maxSecrets;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
