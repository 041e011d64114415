/*
 * Runs a screen transition on one persistent object. A Trans call enables the loader camera and
 * the first child t. Update then scales t's position each frame until it passes the far end, and
 * sends the named message to the callback object if one was given. TransIn brings t from z 850
 * toward 1 and hides it at the end. TransOut pushes it from 1 past 850 and leaves it shown.
 * GetInstance loads the prefab from Resources when no instance exists yet.
 */
using UnityEngine;

public class Transition : MonoBehaviour {
	private static Transition instance=null;
	public Transform t;
	bool isIn=false;
	bool complete=false;
	private float startTime=0;
	private float duration = 5.0f;
	public GameObject dummyLoader;
	private Vector3 inPos = new Vector3(0,0,850);
	private Vector3 outPos = new Vector3(0,0,1);
	private string callBackMethod=string.Empty;
	private GameObject callBackGo;
	bool inTransition = false;
	float dTime=0;
	float lastTime=0;

  /// <summary>
  /// DontDestroyOnLoad keeps the transition alive across scene loads. complete starts true so
  /// Update stays idle until a Trans call.
  /// </summary>
  public void Awake() {
    instance = this;
    DontDestroyOnLoad(this.gameObject);
		t = transform.GetChild(0);
		complete=true;
  }

	/// <summary>
	/// An instance created in Awake is reused. Otherwise the prefab is instantiated, and its own
	/// Awake also assigns instance.
	/// </summary>
	public static Transition GetInstance() {
		if(instance == null) {
			GameObject o = (GameObject)Instantiate(Resources.Load("Level_Transistion"));
			instance = o.GetComponent<Transition>();
		}
		return instance;
	}
	
	public void TransIn(string callMethod, GameObject g) {
			dummyLoader.active=true;
			instance.dummyLoader.transform.parent.camera.enabled=true;
		
		t.gameObject.SetActiveRecursively(true);
		callBackMethod = callMethod;
		callBackGo = g;
		inTransition=true;
		startTime = Time.realtimeSinceStartup;
		complete=false;
		isIn=true;
    t.transform.localPosition = inPos;
    t.gameObject.SetActiveRecursively(true);
    lastTime = Time.realtimeSinceStartup;
    dTime=0;
	}
	
	public void TransIn() {
			dummyLoader.active=true;
			instance.dummyLoader.transform.parent.camera.enabled=true;
			
		t.gameObject.SetActiveRecursively(true);
		inTransition=true;
		// The no-argument overloads clear callBackGo, so Update sends no message when they finish.
		callBackGo = null;
		startTime = Time.realtimeSinceStartup;
		complete=false;
		isIn=true;
    t.transform.localPosition = inPos;
    t.gameObject.SetActiveRecursively(true);
    lastTime = Time.realtimeSinceStartup;
    dTime=0;
	}
	
	public void TransOut() {
			dummyLoader.active=true;
			instance.dummyLoader.transform.parent.camera.enabled=true;
			t.gameObject.SetActiveRecursively(true);
		inTransition = true;
		callBackGo = null;
		startTime = Time.realtimeSinceStartup;
		complete=false;
		isIn=false;
		t.gameObject.SetActiveRecursively(true);
		t.transform.localPosition = outPos;
    lastTime = Time.realtimeSinceStartup;
    dTime=0;	
	}
	
	public void TransOut(string callMethod, GameObject g) {
			dummyLoader.active=true;
			instance.dummyLoader.transform.parent.camera.enabled=true;
			t.gameObject.SetActiveRecursively(true);
		inTransition = true;
		callBackMethod = callMethod;
		callBackGo = g;
		startTime = Time.realtimeSinceStartup;
		complete=false;
		isIn=false;
		t.gameObject.SetActiveRecursively(true);
		t.transform.localPosition = outPos;
    lastTime = Time.realtimeSinceStartup;
    dTime=0;	
	}
	
  // Update is called once per frame
  void Update () {
		// Progress is counted in frames, not seconds. Going in, 850 × 0.8ⁿ drops below 1 after 31
		// frames. Going out, 1.3ⁿ exceeds 850 after 26 frames.
		if(complete) return;
    if(isIn) {
			t.transform.localPosition = t.transform.localPosition*0.8f;
			if(t.transform.localPosition.z < outPos.z) {
				complete=true;
				inTransition=false;
				// The callback fires before t is hidden, and only once, because complete is
				// already true.
				if(callBackGo != null) callBackGo.SendMessage(callBackMethod);
				t.gameObject.SetActiveRecursively(false);
			}
		}else{
			t.transform.localPosition = t.transform.localPosition*1.3f;
			if(t.transform.localPosition.z > inPos.z) {
				complete=true;
				inTransition=false;
				if(callBackGo != null) callBackGo.SendMessage(callBackMethod);
			}
		}
  }

	public bool IsInTransition() {
		return inTransition;
	}
}
