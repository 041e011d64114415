/*
 * Plays the monster's sprite-sheet animation by choosing a frame number each time the object is
 * about to render. OnWillRenderObject picks a handler from TheMonster's current state. Each
 * handler advances curFrame on its own timer, jumps to a start frame when the state differs from
 * prevState, and wraps or clamps within a range. SetSpriteAnimation then maps the frame onto a
 * cell of one of several 8-by-8 materials, mirroring when dir is -1.
 */
using UnityEngine;

public class MonsterAnimation : MonoBehaviour {
	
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
	
	private int curFrame = 0;
	
	private float lastTime = 0.0f;

	private TheMonster monster;
	private TheMonster.States prevState = TheMonster.States.IDLE;
	
	/// <summary>
	/// Each pair is {first, last} frame, counted across 64-cell materials; die, from 142 to 172,
	/// lies in material index 2, since 142 / 64 is 2.
	/// </summary>
	private int[] runCycle = {0, 23}; 
	private int[] turn = {24, 30};  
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
	private int[] kick = {128, 141}; 
	private int[] die = {142, 172};
	private int[] loadCannon = {178, 191}; 
	
	public Material[] materials;
	
	private GameObject animationPane; 
	
	private Vector3 localPosition;

	void Start()
	{
		// Requires a TheMonster component on the parent.
		monster = (TheMonster) transform.parent.GetComponent(typeof(TheMonster));
		theRenderer = renderer; 
	}
	
	private void OnTurning(){
		// Plays the turn backwards from frame 30, splitting turnTime over 6 steps; turnTime 0.6,
		// for example, gives one frame every 0.1 s.
		if( Time.time-lastTime > monster.turnTime/(turn[1]-turn[0]) ){ 
			lastTime = Time.time;
			curFrame--;
		}
		if (monster.state != prevState) {
			curFrame = turn[1];
		}
	}
	private void OnShooting(){
		if( Time.time-lastTime > 0.025 ){ 
			lastTime = Time.time;
			curFrame++;
		}
		if(monster.state != prevState) {
			curFrame = shootCycle[0];
		}
		// Loops frames 43 to 48 at 25 ms each, since reaching 49 resets to 43.
		if( curFrame >= shootCycle[1] ){
			curFrame = shootCycle[0];
		} 
	}
	
	/// <summary>
	/// Starts at frame 31 and runs on through the shoot frames; after that it loops 43 to 48 like
	/// OnShooting.
	/// </summary>
	private void OnSucking(){
		if( Time.time-lastTime > 0.025 ){ 
			lastTime = Time.time;
			curFrame++;
		}
		if(monster.state != prevState) {
			curFrame = enterShoot[0];
		}
		if( curFrame >= shootCycle[1] ){
			curFrame = shootCycle[0];
		}
	}
	
	private void OnWalkcycle() {
		// The frame interval shrinks with speed; speed 2 gives 0.3 s. Frames 0 to 22 loop, since
		// 23 resets to 0.
		if( Time.time-lastTime > 0.6f/monster.speed ){ 
			lastTime = Time.time;
			curFrame++;
		}
		if (monster.state != prevState) {
			curFrame = runCycle[0];
		}
		if( runCycle[0] >= curFrame || curFrame >= runCycle[1] ){
			curFrame = runCycle[0];
		}
	}
	
	private void OnStunned(){
		if( Time.time-lastTime > 0.05 ){ 
			lastTime = Time.time;
			curFrame++;
		}
		
		if (monster.state != prevState) {
			curFrame = hitToStunned[0];
		}
		
		// Plays the hit-to-stunned frames from 64 once, then loops 73 to 78.
		if( curFrame >= stunned[1] ){
			curFrame = stunned[0];
		}
	}
	
	private void OnSpawnAttack(){
		if( Time.time-lastTime > 0.04) {
			lastTime = Time.time;
			curFrame++;
		}

		if (monster.state != prevState) {
			curFrame = stunnedToSpawnAttack[0];
		}

		// Runs from 80 through the spawn attack, then loops 98 to 111.
		if( curFrame >= spawnAttack[1]) {
			curFrame = spawnAttack[0];
		}
	}
	
	private void OnLaughing(){
		if( Time.time-lastTime > 0.05) {
			lastTime = Time.time;
			curFrame++;
		}
		
		if (monster.state != prevState) {
			curFrame = laugh[0];
		}
		
		if( curFrame >= laugh[1]) {
			curFrame = laugh[0];
		}
	}
	
	/// <summary>
	/// On entry it only jumps to frame 142. After that, dieTime is spread over 30 steps, and the
	/// clamp holds frame 172 once it is reached.
	/// </summary>
	private void OnDying() {
		if (monster.state != prevState) {
			curFrame = die[0];
		}else if( Time.time-lastTime > monster.dieTime/(die[1]-die[0]) ){
			lastTime = Time.time;
			curFrame++;
		}
		
		if( curFrame > die[1] ){
			curFrame = die[1];
		}
		Debug.Log("OnDie frame : " + curFrame);
	}
	
	private void OnIdle() {
		if( Time.time-lastTime > 0.05) {
			lastTime = Time.time;
			curFrame++;
		}
		
		if (monster.state != prevState) {
			curFrame = runCycle[0];
		}
		
		if( runCycle[0] >= curFrame || curFrame >= runCycle[1] ){
			curFrame = runCycle[0];
		}
	}
	
	/// <summary>
	/// Shows fixed frame 1.
	/// </summary>
	private void OnDead() {
		curFrame = 1;
	}

	public void OnWillRenderObject()
	{
		// States without a case leave curFrame unchanged, so the last chosen frame keeps showing.
		switch (monster.state)
		{
		case TheMonster.States.TURNING:
			OnTurning();
			break;
		case TheMonster.States.BURBING:
			OnShooting();
			break;
		case TheMonster.States.WALKING:
			OnWalkcycle();
			break;
		case TheMonster.States.VACUM_DRAWING:
			OnSucking();
			break;
		case TheMonster.States.STUNNED:
			OnStunned();
			break;
		case TheMonster.States.SPAWN_ATTACK:
			OnSpawnAttack();
			break;
		case TheMonster.States.DYING:
			OnDying();
			break;
		case TheMonster.States.LAUGHING:
			OnLaughing();
			break;
		case TheMonster.States.DEAD:
			OnDead();
			break;
		}
								
		// Updated after the handler, so the next call sees the state as unchanged.
		prevState = monster.state;
		firstTime = false;
		
		SetSpriteAnimation(curFrame, colCount, rowCount, rowNumber, colNumber, totalCells); 
		prevFrame = curFrame;
	}

	
	void SetSpriteAnimation(int frame, int colCount, int rowCount, int rowNumber, int colNumber, int totalCells)
	{	
		// For frame 100: material 1, cell 36, column 4, row 4, giving offset (0.5, 0.375). Row 0
		// sits at the top, since V is measured from the bottom.
		int subMat = (int) ((float) frame / totalCells);
		
		frame = frame % totalCells;
		
		Vector2 size = new Vector2 (1.0f/colCount, 1.0f/rowCount);
		
		int uIndex = frame % colCount;
		int vIndex = frame / colCount;		

		float offsetx = (uIndex+colNumber) * size.x;
		float offsety = (1.0f - size.y) - (vIndex + rowNumber) * size.y;
		
		offset = new Vector2 (offsetx,offsety);
		
		
		// Shifting one cell right while the scale's x is negative samples the cell from right to
		// left, mirroring it.
		if (monster.dir == -1)
			 offset = offset + new Vector2(size.x, 0);

		// Hides every material with zero alpha, then shows only the one holding the frame.
		for (int i = 0; i < theRenderer.materials.Length; i++)
		{
			theRenderer.materials[i].color = new Color (1, 1, 1, 0);
		}
		theRenderer.materials[subMat].color = new Color (1, 1, 1, 1);

		theRenderer.materials[subMat].SetTextureOffset ("_MainTex", offset);
		theRenderer.materials[subMat].SetTextureScale ("_MainTex", new Vector2(monster.dir*size.x,size.y));
	}

}
