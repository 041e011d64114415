/*
 * Relays trigger contact to thingToActivate by SendMessage. On entry by whatShouldTriggerMe, or by
 * Max when that is unset, it sends OnActivate, or OnBtnDown (OnBtnUp when swapOnOff), and may play
 * sound. With triggerAgainOnExit, an exit sends the opposite button message. Nothing is sent while
 * thingToActivate is inactive.
 */
using UnityEngine;

public class TriggerScript : MonoBehaviour {

	public GameObject thingToActivate;
	public GameObject whatShouldTriggerMe;
	public bool swapOnOff = false;
	public bool useOnActivate;
	public bool triggerAgainOnExit;
	public bool oneTime;
	public bool resetOnMaxDeath;
	public AudioClip sound;
	private bool used;

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(whatShouldTriggerMe!=null && other.gameObject != whatShouldTriggerMe)
		{
			return;
		}
		if (whatShouldTriggerMe == null &&  other.gameObject != GameHandler.instance.max)
		{
			return;
		}
		// oneTime is checked only on entry, so exits still send their messages.
		if (oneTime && used)
		{
			return;
		}
		if (!thingToActivate.active)
		{
		return;
		}


		if (useOnActivate)
		{
			thingToActivate.SendMessage("OnActivate", SendMessageOptions.RequireReceiver);
		}
		else
		{
			if (sound != null)
			{
				Tools.MakeSoundObject(gameObject, transform.position, sound, 150);
			}
			if (swapOnOff)
			{
				thingToActivate.SendMessage("OnBtnUp", SendMessageOptions.RequireReceiver);
			}
			else
			{
				thingToActivate.SendMessage("OnBtnDown", SendMessageOptions.RequireReceiver);
			}
		}
		used = true;
	}
	void OnTriggerExit(Collider other)
	{
		if (!triggerAgainOnExit)
		{
			return;
		}
		// Exit compares only against whatShouldTriggerMe, so when it is unset, Max leaving sends
		// nothing.
		if (other.gameObject != whatShouldTriggerMe)
		{
			return;
		}
		if (!thingToActivate.active)
		{
			return;
		}
		if (useOnActivate)
		{
			thingToActivate.SendMessage("OnActivate", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (swapOnOff)
			{
				thingToActivate.SendMessage("OnBtnDown", SendMessageOptions.RequireReceiver);
			}
			else
			{
				thingToActivate.SendMessage("OnBtnUp", SendMessageOptions.RequireReceiver);
			}
		}
		used = true;
	}
}
