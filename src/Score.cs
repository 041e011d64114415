/*
 * Tracks level stats. Init counts every Pickup and PickupSecret in the scene as the maxima and
 * registers with Message for the "score" and "maxDeath" types. AddToScore, AddToSecrets and
 * HandleMaxDeath then update the running values when called.
 */
using System;
using UnityEngine;


public class Score : MonoBehaviour
{
    public int score;
    public int maxScore;

    [HideInInspector]
    public int secrets;

    [HideInInspector]
    public int maxSecrets;

    public float levelCompletionTime;
    public int starsEarned;
    public int gobosKilled;
    public bool usedPause;
    public bool bossKilled;
    /// <summary>
    /// died is static, so it is shared by all Score instances and outlives a scene. Nothing here
    /// sets it back to false.
    /// </summary>
    public static bool died = false;


    public GameObject secretFeedbackPrefab;


    public void Init()
    {
        UnityEngine.Object[] totalSecrets = UnityEngine.Object.FindObjectsOfType(typeof (PickupSecret));
        maxSecrets = totalSecrets.Length;


        // Message.Instance must already exist, so Init has to run after the Message component's
        // Awake.
        Message.Instance.Listen("score", this);
        Message.Instance.Listen("maxDeath", this);


        UnityEngine.Object[] totalScore = UnityEngine.Object.FindObjectsOfType(typeof (Pickup));
        maxScore = totalScore.Length;


        usedPause = false;
    }

    public void AddToScore(Pickup pickUp)
    {
        score++;
    }

    public void AddToSecrets(PickupSecret pickUp)
    {
        secrets++;

        // trigger "Get Secret Happy indicator here"
        Instantiate(secretFeedbackPrefab, GameHandler.instance.max.transform.position,
                    Quaternion.AngleAxis(UnityEngine.Random.Range(-10, 10), Vector3.forward));
        AchievementHelper.CheckForNewAchievements(false);
    }

    public void HandleMaxDeath()
    {
        died = true;
    }
}
