using UnityEngine;

public class HangingGoboAnimation : MonoBehaviour {

int rowNumber;            //Spritesheetrow number
	int colNumber;            //Sprite sheet column number
	int colCount = 16;          //Columns per row
	int rowCount = 8;           //Rows per sprite
	int totalCells = 68;        //Total number of cells
	Vector2 offset;
	Renderer theRenderer;

	int curFrame;
	private int dir = 1;
	float lastTime;
	private bool idle = true;

	int[] runCycle = {0,15};
	int[] lookCycle = {36,40};
	int[] duckCycle = {47,56};
	int[] liftCycle = {57,67};
	int prevFrame = -1;
	private bool lookUp = false;
	private GameObject animationPane;
	private Vector3 localPosition;
	public AudioClip[] goboSounds = new AudioClip[4];
	// Use this for initialization
	void Start () 
	{
	   	theRenderer = renderer;
	}

	// Update is called once per frame
	void Update () 
	{
		// The random wait, 3 to 14 whole seconds, is redrawn every frame, so the actual pause
		// varies.
		if (idle && Time.time - lastTime > Random.Range(3,15))
		{
			idle = false;
		}
		if (!lookUp && !idle)
		{
			OnLookUp();
		}
		if (lookUp && !idle)
		{
			OnLookDown();
		}
	}

	void OnLookUp()
	{
		if (!audio.isPlaying)
		{
			audio.clip = goboSounds[Random.Range(0, goboSounds.Length)];
			audio.Play();
		}
		// Advances one frame per 0.05 s, so a 36 to 40 look takes about 0.2 s each way.
		if (Time.time - lastTime > 0.05)
		{
			lastTime = Time.time;
			curFrame++;
		}
		// curFrame starts at 0, so the first look-up runs frames 0 to 40 before settling in the 36
		// to 40 range.
		if (curFrame >= lookCycle[1])
		{
			curFrame = lookCycle[1];
			lookUp = true;
			idle = true;
		}
	}

	void OnLookDown()
	{
		if (Time.time - lastTime > 0.05)
		{
			lastTime = Time.time;
			curFrame--;
		}
		if (curFrame <= lookCycle[0])
		{
			curFrame = lookCycle[0];
			lookUp = false;
			idle = true;
		}
	}
	public void OnWillRenderObject() {

		// Only re-uploads UVs when the frame changed.
		if (curFrame != prevFrame)
		{
			SetSpriteAnimation(curFrame, colCount, rowCount, rowNumber, colNumber, totalCells);
		}
		prevFrame = curFrame;
	}
	/**
	 * Set Sheet Animations
	 *
	 * Sets the UVmap for the current frame and sheet
	 *
	 * @param frame the number current frame to show
	 * @param colCount number of columns per row
	 * @param rowCount number of rows in Sprite Sheet
	 * @param rowNumber current row that contains images for animation
	 * @param colNumber column where animation images begin
	 * @param totalCells total number of cells in animation
	 */

	
	
	void SetSpriteAnimation(int frame, int colCount, int rowCount, int rowNumber, int colNumber, int totalCells) {
		
		
		
		//Calculate index
		int index = frame;
		
		//Size of every cell
		Vector2 size = new Vector2(1.0f / colCount, 1.0f / rowCount);
		
		//split into horizontal and vertical index
		int uIndex = index % colCount;
		// Frame 40 with 16 columns gives column 8, row 2; v counts down from the top, so offset y
		// = 1 - 1/8 - 2/8 = 0.625.
		int vIndex = index / colCount;
		
		//build offset
		offset = new Vector2((uIndex+colNumber) * size.x, (1.0f - size.y) - (vIndex+rowNumber) * size.y);
		
		if(Application.isEditor && !Application.isPlaying)
		{
			theRenderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
			theRenderer.sharedMaterial.SetTextureScale ("_MainTex", new Vector2(dir*size.x,size.y));
			theRenderer.sharedMaterial.SetTextureOffset ("_BumpMap", offset);
			theRenderer.sharedMaterial.SetTextureScale ("_BumpMap", new Vector2(dir*size.x,size.y));
		}
		else
		{
			theRenderer.material.SetTextureOffset ("_MainTex", offset);
			theRenderer.material.SetTextureScale ("_MainTex", new Vector2(dir*size.x,size.y));
			// The bump map always writes the shared material, so its offset affects every renderer
			// using that material.
			theRenderer.sharedMaterial.SetTextureOffset ("_BumpMap", offset);
			theRenderer.sharedMaterial.SetTextureScale ("_BumpMap", new Vector2(dir*size.x,size.y));
		}

		
	}
}
