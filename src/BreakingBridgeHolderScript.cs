/*
 * Destroys the assigned bottomBuffer object, if set, whenever ChildTurningNonKinematic is called.
 */
using UnityEngine;

public class BreakingBridgeHolderScript : MonoBehaviour {


	public GameObject bottomBuffer;
	

	public void ChildTurningNonKinematic()
	{
		if(bottomBuffer!=null){
		Destroy(bottomBuffer);
		}
	}
}
