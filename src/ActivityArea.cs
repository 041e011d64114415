/*
 * Keeps a world-space Bounds that follows the main camera's view, centred under the screen centre
 * and sized from the world span between opposite screen edges less a buffer; Start computes it
 * once and Update repeats it each frame through SetArea.
 */
using UnityEngine;

public class ActivityArea : MonoBehaviour {

	private float width;
	private float height;
	
	private Vector3 p = new Vector3();
	private float hWidth;
	private float hHeight;
	
	public Bounds bounds;
	private float bufferSize = 20f;
	
  	public void Start ()
  	{
		// Half sizes are cached only here, so SetArea keeps sampling the screen centre as it was
		// at Start.
		hWidth = Screen.width * 0.5f; //half width
		hHeight = Screen.height * 0.5f; //half height
	
		// With no main camera, bounds keeps its default value until a later Update finds one.
		if(Camera.mainCamera == null) return;
        p = Camera.mainCamera.ScreenToWorldPoint(new Vector3(hWidth, hHeight, -Camera.mainCamera.transform.position.z));
        
        width = ((Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, hHeight, Camera.mainCamera.transform.position.z ))).x - (Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, hHeight, Camera.mainCamera.transform.position.z))).x);
        height = ((Camera.mainCamera.ScreenToWorldPoint(new Vector3(hWidth, Screen.height, Camera.mainCamera.transform.position.z ))).y - (Camera.mainCamera.ScreenToWorldPoint(new Vector3(hWidth, 0, Camera.mainCamera.transform.position.z))).y);
        
      	width -= bufferSize;
      	height -= bufferSize;
       
      	bounds = new Bounds(p, new Vector3(-width, -height, 5));
      

  	}
        
	public void Update ()
  	{
		SetArea();
  	}
  	
  	public void SetArea ()
  	{
		if(Camera.mainCamera == null) return;
        p = Camera.mainCamera.ScreenToWorldPoint(new Vector3(hWidth, hHeight, -Camera.mainCamera.transform.position.z));
        
        width = ((Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, hHeight, Camera.mainCamera.transform.position.z ))).x - (Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, hHeight, Camera.mainCamera.transform.position.z))).x);
        height = ((Camera.mainCamera.ScreenToWorldPoint(new Vector3(hWidth, Screen.height, Camera.mainCamera.transform.position.z ))).y - (Camera.mainCamera.ScreenToWorldPoint(new Vector3(hWidth, 0, Camera.mainCamera.transform.position.z))).y);
        
      	// Subtracts bufferSize from each span; e.g. a measured width of 100 becomes 80 before
      	// being negated into the Bounds size.
      	width -= bufferSize;
      	height -= bufferSize;
      
       
      	bounds = new Bounds(p, new Vector3(-width, -height, 5));
      
  	}
}
