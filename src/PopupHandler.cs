/*
 * Queues popup messages in a single scene instance and reports a message as showing until a
 * one-second timeout runs down. DisplayMessage needs Awake to have set Instance first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupHandler : MonoBehaviour
{
    private const float afterMessageInputTimeout = 1f;
    private static float currentAfterMessageInputTimeout = 0;

    private Queue<string> messages = new Queue<string>();

    private static PopupHandler Instance { get; set; }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogError("We should only have one instance of the PopupHandler running");
        }
    }

    private void Update()
    {
        // The countdown runs only while the queue is empty, so isDisplayingMessage stays true
        // while messages are queued.
        if (currentAfterMessageInputTimeout > 0 && messages.Count == 0)
        {
            currentAfterMessageInputTimeout -= Time.deltaTime;
        }
    }

    public static void DisplayMessage(string message)
    {
        Instance.messages.Enqueue(message);
        currentAfterMessageInputTimeout = afterMessageInputTimeout;
    }

    public static bool isDisplayingMessage
    {
        get { return currentAfterMessageInputTimeout > 0; }
    }
}
