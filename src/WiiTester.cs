/*
 * Holds public input fields for a Wii remote. On any platform other than WiiPlayer, Start disables
 * the component and deactivates its object. Update and FixedUpdate, which both call GetInput,
 * therefore run only on that platform.
 */
using UnityEngine;

public class WiiTester : MonoBehaviour {
	
	public float deadZone = 0.15f; 	//deadzone
	public float sensitivty = 0.9f;
	
	public int playerNum = 0;
	public Vector2 pos;
	public float widthMulti = 0.5f;
	public float heightMulti = 0.5f;
	
	public bool a;
	public bool b;
	
	public Vector2 directionVec;
	
	//other bttons
	public bool nunC;
	public bool nunZ;
	
	public bool up;
	public bool down;
	
	public bool plus;
	public bool minus;
	
	public int DELETE_ALL_COUNT_TO = 100;
	
	private bool isConfig;

	public int delete_counter = 0;

	void Start () 
	{
		if(Application.platform != RuntimePlatform.WiiPlayer){
			enabled = false;
			gameObject.active = false;
		}
	}


	void Update ()
	{
		GetInput();
	}
	
	void FixedUpdate()
	{
		GetInput();
	}
			
	void GetInput()
	{
	}
	
	
	//For debug purposes
	public void OnGUI()
	{
	}
}
