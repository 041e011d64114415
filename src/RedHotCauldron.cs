/*
 * Turns the cauldron red-hot and sets hothothot while its parent's Y is at or below coldPos;
 * otherwise it restores the colour read in Start. On "maxDeath", a hot cauldron within 20 units of
 * max flags the cauldron achievement and checks for new ones.
 */
using UnityEngine;

public class RedHotCauldron : MonoBehaviour {

	
	public float coldPos;
	
	Color coldColour = new Color(1f,1f,1f,1f);
	public Color redHotColour = new Color(1f,1f,1f,1f);
	
	public bool hothothot = false;

	// Use this for initialization
	void Start () {
		coldColour = renderer.sharedMaterial.color;
		Message.Instance.Listen("maxDeath", this);
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.parent.position.y > coldPos)
		{
			renderer.material.color = coldColour;
			hothothot = false;
		}
		
		if(transform.parent.position.y <= coldPos)
		{
			renderer.material.color = redHotColour;
			hothothot = true;
		}
		
	}
	
	public void HandleMaxDeath()
	{
		if(hothothot && Vector2.Distance(GameHandler.instance.max.transform.position, transform.position) < 20)
		{
			AchievementHelper.killedByCauldron = true;
			
			Debug.Log("Killed in cauldron");
			AchievementHelper.CheckForNewAchievements(false);
		}
	}

}
