/*
 * Registers with Message for "maxDeath". OnBtnDown turns the particle emitter on, and
 * HandleMaxSpawn turns it back off.
 */
using UnityEngine;

public class ToxicWasteActivator : MonoBehaviour {

	public GameObject particleSystem;
	
	// Use this for initialization
	void Start () 
	{
		Message.Instance.Listen("maxDeath", this);
	}
	
	public void HandleMaxSpawn()
	{
		ResetMe();
	}
	
	void ResetMe()
	{
		particleSystem.particleEmitter.emit = false;
	}
	
	public void OnBtnDown()
	{
		particleSystem.particleEmitter.emit = true;
	}
}
