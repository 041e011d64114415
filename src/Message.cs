/*
 * A scene-wide message bus. Components register under a string type with Listen. Send then calls a
 * named method, with one argument, through Unity SendMessage on every component registered under
 * that type. Awake calls Init, which stores the component in the static field that Instance
 * returns. Clean drops all registrations.
 */
using System;
using System.Collections;
using UnityEngine;


public class Message : MonoBehaviour
{
    private static Message instance;
    private Hashtable listeners = new Hashtable();
    private bool isInited;


    public static Message Instance
    {
        get
        {
            // Instance only logs here and still returns null, so a caller that runs before any
            // Message Awake gets null.
            if (instance == null)
            {
                Debug.LogError("You must have atleast one GameObject with a Message script on in the scene.");
            }


            return instance;
        }
    }

    public void Init()
    {
        if (isInited)
            return;

        // A second Message logs an error but still replaces the first as instance. Registrations
        // made on the first are not carried over.
        if (instance != null)
        {
            Debug.LogError("There is already an instance of the Message class. Should only be one", this);
        }
        instance = this;
        isInited = true;
    }

    public void Awake()
    {
        Init();
    }

    public void Listen(string listenerType, Component go)
    {
        if (listeners[listenerType] == null)
        {
            listeners[listenerType] = new ArrayList();
        }


        // Duplicates are ignored, so a component receives each Send once per type.
        if (!((ArrayList)listeners[listenerType]).Contains(go))
        {
            ((ArrayList)listeners[listenerType]).Add(go);
        }
    }


    /// stop a listeners given the current type you are listening for
    public void StopListen(string listenerType, Component component)
    {
        if (listeners[listenerType] != null)
        {
            ((ArrayList)listeners[listenerType]).Remove(component);
        }
    }


    /// post something to the every listener
    public void Send(string listenerType, string methodName, object value)
    {
        if (listeners[listenerType] != null)
        {
            foreach (Component go in (ArrayList)listeners[listenerType])
            {
                // Destroyed components compare equal to null in Unity and are skipped. They stay
                // in the list until StopListen or Clean removes them.
                if (go != null)
                {
                    // Because of DontRequireReceiver, a listener that lacks methodName is passed
                    // over without an error.
                    go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }


    /// post something to the every listener
    public void Send(string listenerType, string methodName, float value)
    {
        if (listeners[listenerType] != null)
        {
            foreach (Component go in (ArrayList)listeners[listenerType])
            {
                if (go != null)
                {
                    go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }


    /// clears all the current events
    public void Clean()
    {
        listeners = new Hashtable();
    }
}
