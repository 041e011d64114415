/*
 * Uses the same frame selection and sprite-sheet mapping as the monster, driven by
 * MonsterDummyScript's state. OnWillRenderObject picks a handler per state, the handler moves
 * curFrame, and SetSpriteAnimation shows the matching cell of one of several 64-cell materials.
 * Awake runs one pass right away, so a frame is applied as soon as the component wakes. Kick and
 * cannon loading are timed by the dummy's animationTime.
 */
using UnityEngine;

public class MonsterDummyAnimation : MonoBehaviour {
	
	private int rowNumber; //Sprite Sheet Row Number
	private int colNumber; //Sprite Sheet Col Number
	private int sheet;
	
	
	private int colCount = 8; //Total Columns in Sheet
	
	private int rowCount = 8; //Total Rows in Sheet
	private int totalCells = 64; //Total Cells in Sheet
	
	private Vector2 offset; //Offset vector reference in Material
	
	private Renderer theRenderer; //Reference to renderer
	
	private bool firstTime = true;
	
	private int prevFrame = -1;
	
	public int curFrame = 0;
	
	private float lastTime = 0.0f;
	
	private MonsterDummyScript monsterDummy;
	private MonsterDummyScript.States prevState = MonsterDummyScript.States.IDLE;
	
	private int[] runCycle = {0, 23}; 
	public int[] turn = {24, 30};  
	private int[] enterShoot = {31, 42}; 
	private int[] shootCycle = {43, 49}; 
	private int[] exitShoot = {50, 53}; 
	private int[] hit = {54, 63}; 
	private int[] hitToStunned = {64, 72}; 
	private int[] stunned = {73, 79}; 
	private int[] stunnedToSpawnAttack = {80, 97}; 
	private int[] spawnAttack = {98, 112}; 
	private int[] spawnAttackToRun = {113, 116}; 
	private int[] laugh = {117, 126}; 
	private int[] kick = {128, 136};
	private int[] die = {142, 177};
	private int[] loadCannon = {178, 191};
	public Material[] materials;
	private int invisible = 127;
	
	private GameObject animationPane; 
	
	private Vector3 localPosition;
	
	void Awake()
	{
		monsterDummy = (MonsterDummyScript) transform.parent.GetComponent(typeof(MonsterDummyScript));
		theRenderer = renderer; 
		OnWillRenderObject();
	}
	
	private void OnTurning(){
		// Spreads a fixed 0.15 s over 6 steps, 25 ms each, counting down from 30; the clamp then
		// holds frame 24.
		if( Time.time-lastTime > 0.15f/(turn[1]-turn[0]) ){ 
			lastTime = Time.time;
			curFrame--;
		}
		
		if (curFrame < turn[0])
			curFrame = turn[0];
		
		if (monsterDummy.state != prevState) {
			curFrame = turn[1];
		}
	}
	
	private void OnWalkcycle() {
		if( Time.time-lastTime > 0.6f/monsterDummy.moveSpeed ){ 
			lastTime = Time.time;
			curFrame++;
		}
		if (monsterDummy.state != prevState) {
			curFrame = runCycle[0];
		}
		if( runCycle[0] >= curFrame || curFrame >= runCycle[1] ){
			curFrame = runCycle[0];
		}
	}
	
	private void OnKick() {
		if (monsterDummy.state != prevState) {
			curFrame = kick[0];
		}else if( Time.time-lastTime > monsterDummy.animationTime/(kick[1]-kick[0]) ){
			// Advances by the whole frames that fit in the elapsed time, dropping the remainder.
			// For example, animationTime 0.8 over 8 steps is 0.1 s per frame, so 0.25 s elapsed
			// gives a step of 2.
			int step = (int) Mathf.Floor( (Time.time - lastTime) / (monsterDummy.animationTime/(kick[1]-kick[0])) );
			lastTime = Time.time;
			curFrame += step;
		}
	}
	
	private void OnLoadCannon() {
		if (monsterDummy.state != prevState) {
			curFrame = loadCannon[0];
		}else if( Time.time-lastTime > monsterDummy.animationTime/(loadCannon[1]-loadCannon[0]) ){
			lastTime = Time.time;
			curFrame++;
		}
	}
	
	/// <summary>
	/// Loops the laugh frames 117 to 126 at 80 ms each; both IDLE and READY_FOR_TRIGGER use it.
	/// </summary>
	private void OnIdle() {
		if( Time.time-lastTime > 0.08 ){ 
			lastTime = Time.time;
			curFrame++;
		}
		
		if (monsterDummy.state != prevState) {
			curFrame = laugh[0];
		}
		
		if( curFrame > laugh[1] || curFrame < laugh[0] ){
			curFrame = laugh[0];
		}
	}
	
	public void OnWillRenderObject()
	{
		switch (monsterDummy.state)
		{
		case MonsterDummyScript.States.IDLE:
			OnIdle();
			break;
		case MonsterDummyScript.States.KICK:
			OnKick();
			break;
		case MonsterDummyScript.States.LOAD_CANNON:
			OnLoadCannon();
			break;
		case MonsterDummyScript.States.READY_FOR_TRIGGER:
			OnIdle();
			break;
		// Both run states share the walk cycle; the direction only changes the mirroring.
		case MonsterDummyScript.States.RUN_LEFT:
			OnWalkcycle();
			break;
		case MonsterDummyScript.States.RUN_RIGHT:
			OnWalkcycle();
			break;
		case MonsterDummyScript.States.TURNING:
			OnTurning();
			break;
		}
		
		prevState = monsterDummy.state;
		firstTime = false;
		
		SetSpriteAnimation(curFrame, colCount, rowCount, rowNumber, colNumber, totalCells); 
		prevFrame = curFrame;
	}
	
	void SetSpriteAnimation(int frame, int colCount, int rowCount, int rowNumber, int colNumber, int totalCells)
	{	
		int subMat = (int) ((float) frame / totalCells);
		frame = frame % totalCells;
		
		Vector2 size = new Vector2 (1.0f/colCount, 1.0f/rowCount);
		
		int uIndex = frame % colCount;
		int vIndex = frame / colCount;		
	
		float offsetx = (uIndex+colNumber) * size.x;
		float offsety = (1.0f - size.y) - (vIndex + rowNumber) * size.y;
		
		offset = new Vector2 (offsetx,offsety);
		
		// Same mirroring as for the monster: one cell right plus a negative x scale.
		if (monsterDummy.dir == -1)
			offset += new Vector2(size.x, 0);
		
		for (int i = 0; i < theRenderer.materials.Length; i++)
		{
			theRenderer.materials[i].color = new Color (1, 1, 1, 0);
		}
		theRenderer.materials[subMat].color = new Color (1, 1, 1, 1);		
		
		theRenderer.materials[subMat].SetTextureOffset ("_MainTex", offset);
		theRenderer.materials[subMat].SetTextureScale ("_MainTex", new Vector2(size.x*monsterDummy.dir,size.y));
	}
}
