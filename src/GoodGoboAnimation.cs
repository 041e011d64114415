/*
 * Animates a Friend from an 8x8 sprite sheet. On each render it picks a frame range from
 * friend.state and advances curFrame on a timer. It restarts the range when the state changes and
 * writes the cell into the material's texture offset and scale. Reaching the end of the throw
 * range reports back through ThrowDone. Friend.Update rewinds the balloon range. Start calls
 * OnWillRenderObject once so the initial frame is set before rendering.
 */
using UnityEngine;

public class GoodGoboAnimation: MonoBehaviour {
	private int colCount =  8;
	private int rowCount =  8;
	
	private int rowNumber;
	private int colNumber;
	private int totalCells;
	private Vector2 offset;
	
	/// <summary>
	/// Each range is start, end; for throw, hand and explain, reaching end resets to start, so end
	/// itself is never shown.
	/// </summary>
	int[] throwCycle = new int[]{24, 40};
	int[] handCycle = new int[]{0, 9};
	int[] explainCycle = new int[]{10,23};
	public int[] balloonCycle = new int[]{41,63};
	private bool firstTime = true;
	
	private Renderer theRenderer;
	
	/// <summary>
	/// Public because Friend reads it to time balloon spawns and rewinds it for each blowing loop.
	/// </summary>
	public int curFrame;
	private int prevFrame = -1;
	private float lastTime;
	
	private Friend friend;
	private Friend.States prevState;
	
	private GameObject animationPane;
	private Vector3 localPosition;

	void Start () {
		friend = (Friend)transform.GetComponent(typeof(Friend));
		theRenderer = renderer;
		OnWillRenderObject();
	}
	
	void OnThrowing(){
		// Frame 29 is held for over a second; other throw frames advance every 0.025s.
		if (curFrame == throwCycle[0]+5){
			if (Time.time - lastTime > 1){
				lastTime = Time.time;
				curFrame++;
			}
		}else{
			if (Time.time - lastTime > 0.025){
				lastTime = Time.time;
				curFrame++;
			}
		}
		// Applied after advancing, so the first frame of a new state is the range start.
		if (friend.state != prevState  || firstTime){
			curFrame = throwCycle[0];
		}
		// Finishing at 40 calls ThrowDone, which sets IDLE; IDLE has no case, so the frame stays
		// where it was left.
		if (curFrame >= throwCycle[1]){
			curFrame = throwCycle[0];
			friend.ThrowDone();
		}
	}
	
	void OnHandUp(){
		if (Time.time - lastTime > 0.05){
			lastTime = Time.time;
			curFrame++;
		}
		if (friend.state != prevState || firstTime){
			curFrame = handCycle[0];
		}
		if (curFrame >= handCycle[1]){
			curFrame = handCycle[0];
		}
	}
	
	void OnExplain(){
		if (Time.time - lastTime > 0.05){
			lastTime = Time.time;
			curFrame++;
		}
		if (friend.state != prevState || firstTime){
			curFrame = explainCycle[0];
		}
		if (curFrame >= explainCycle[1]){
			curFrame = explainCycle[0];
		}
	}
	
	void OnBalloonBlowing(){
		if (Time.time - lastTime > 0.09){
			lastTime = Time.time;
			curFrame++;
		}
		if (friend.state != prevState || firstTime){
			curFrame = balloonCycle[0];
		}
	}
	
	/// <summary>
	/// Unity calls this while the object is about to be rendered, so animation advances only while
	/// visible.
	/// </summary>
	public void OnWillRenderObject(){
		switch(friend.state){
			case Friend.States.THROWING:
				OnThrowing();
				break;
			case Friend.States.HAND_UP:
				OnHandUp();
				break;
			case Friend.States.EXPLAINING:
				OnExplain();
				break;
			case Friend.States.BALLOON_BLOWING:
				OnBalloonBlowing();
				break;
		}
		prevState = friend.state;
		firstTime = false;
		
		// The material is updated only when the frame changed.
		if (curFrame != prevFrame){
			SetSpriteAnimation(curFrame, colCount,  rowCount,  rowNumber,  colNumber,  totalCells);
		}
		prevFrame = curFrame;
	}
	
	void SetSpriteAnimation(int frame, int colCount, int rowCount, int rowNumber, int colNumber, int totalCells){
		int index = frame;
		
		// Frame 41 on the 8x8 grid gives size 0.125, uIndex 1 and vIndex 5, so offset is (0.125,
		// 1-0.125-0.625 = 0.25). Rows count from the top because V starts at the bottom; rowNumber
		// and colNumber shift the grid and are 0 by default.
		Vector2 size = new Vector2 (1.0f / colCount, 1.0f / rowCount);
		int uIndex = index % colCount;
		int vIndex = index / colCount;
		offset = new Vector2((uIndex+colNumber)*size.x,1.0f-size.y-(vIndex+rowNumber)*size.y);
		// Facing left uses a negative X scale, so the offset moves one cell right to flip the same
		// cell in place.
		if (friend.dir == -1){
			offset+= new Vector2(size.x,0);
		}
		// In edit mode sharedMaterial avoids creating a material instance; at runtime material
		// gives this object its own copy.
		if (Application.isEditor && !Application.isPlaying){
			theRenderer.sharedMaterial.SetTextureOffset ("_MainTex",offset);
			theRenderer.sharedMaterial.SetTextureScale("_MainTex",new Vector2 (friend.dir * size.x, size.y) );
		}else{
			theRenderer.material.SetTextureOffset ("_MainTex",offset);
			theRenderer.material.SetTextureScale ("_MainTex",new Vector2 (friend.dir * size.x, size.y) );
		}
	}
}
