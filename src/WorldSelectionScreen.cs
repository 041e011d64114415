/*
 * Menu screen that shows three worlds side by side and pages between them with the L1 and R1
 * buttons or the page inputs. Start records the rest positions of the logo and the three world
 * objects and creates the buttons. Update tweens everything in while entering and out while
 * exiting. While inWorldTrans is set, it slides the row from the lastWorld layout to the curWorld
 * layout and swaps which page buttons are shown. curWorld and lastWorld are static, so the
 * selected world carries over to later instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldSelectionScreen : MenuScreen{
	/// <summary>
	/// Index of the shown world, kept between 0 and 2 by Next and Prev.
	/// </summary>
	public static int curWorld;
	private GameObject logo;
	private GameObject world1;
	private GameObject world2;
	private GameObject world3;
	private List<LabelButton> levels = new List<LabelButton>();
	private Vector3 world1Pos;
	private Vector3 world2Pos;
	private Vector3 world3Pos;
	private Vector3 logoStartPos;
	public bool gotoLevelOnExit;
	private float transDuration = 2f;
	private float worldTransPos;
	private bool inWorldTrans;
	private float transTime;
	public LevelSelectionScreen levelSelectionScreen;
	private LabelButton L1;
	private LabelButton R1;
	/// <summary>
	/// World shown before the current paging move; the paging tween starts from its layout.
	/// </summary>
	private static int lastWorld = 0;

	
	/// <summary>
	/// The positions captured here are the rest points that the tweens leave from on entering and
	/// return to on exiting.
	/// </summary>
	public void Start(){
		base.Start();
		logo = GameObject.Find("logo");
		logoStartPos = logo.transform.position;
		world1 = GameObject.Find("world1");
		world2 = GameObject.Find("world2");
		world3 = GameObject.Find("world3");
		world1Pos = world1.transform.position;
		world2Pos = world2.transform.position;
		world3Pos = world3.transform.position;
		// L1 and R1 are created at x -0.1 and 1.1 and slide to 0.1 and 0.9 when shown. L1 is kept
		// away on world 0 and R1 on world 2.
		L1 = LabelButton.CreateButton(string.Empty,LabelButton.ButtonType.L1_BUTTON, new Vector3(-0.1f, 0.945f), 1.5f, Prev, -1, "prevPage",  this);
        R1 = LabelButton.CreateButton(string.Empty,LabelButton.ButtonType.R1_BUTTON, new Vector3(1.1f, 0.945f), 1.5f, Next, -2, "nextPage",  this);
	}
	
	public void Update(){
		// The base update is skipped during a paging move.
		if(!inWorldTrans){
			base.Update();
		}
		if(!isExiting && !isEntering){
			// Page input is read only while idle, and only toward a world that exists.
			if(InputHandler.instance.nextPage.onDown && curWorld < 2){
				R1.Press();
			}
			if(InputHandler.instance.prevPage.onDown && curWorld > 0){
				L1.Press();
			}
		}
		if (isExiting) {
            // The exit waits out its first half: t is 0 until transPos 0.5 and reaches 1 at 1.0.
            // world2 and world3 use factors 2.1 and 2.2, so they finish slightly earlier, at about
            // 0.976 and 0.955.
            float t = Mathf.Min((transPos-0.5f)>0 ? (transPos-0.5f)*2 : 0, 1);
            // With gotoLevelOnExit set, the worlds are left where they are.
            if(!gotoLevelOnExit){
				// worldN sits at screen x N - 0.5 - curWorld. With curWorld 1, world1 is at -0.5,
				// world2 at 0.5 and world3 at 1.5.
				world1.transform.position = new Vector3(Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.5f - curWorld, 0), world1Pos.z).x, world1Pos.x, t),
	                                            			Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0, -0.2f), world1Pos.z).y, world1Pos.y, t),
	                                            			Tween.easeInOutBack(-20, world1Pos.z, t));
				
				t = Mathf.Min((transPos-0.5f)>0 ? (transPos-0.5f)*2.1f : 0, 1);
	            world2.transform.position = new Vector3(Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(1.5f - curWorld, 0), world1Pos.z).x, world2Pos.x, t),
	                                            			Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0, -0.2f), world1Pos.z).y, world2Pos.y, t),
	                                            			Tween.easeInOutBack(-20, world2Pos.z, t));
				
				t = Mathf.Min((transPos-0.5f)>0 ? (transPos-0.5f)*2.2f : 0, 1);
	            world3.transform.position = new Vector3(Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(2.5f - curWorld, 0), world1Pos.z).x, world3Pos.x, t),
	                                            			Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0, -0.2f), world1Pos.z).y, world3Pos.y, t),
	                                            			Tween.easeInOutBack(-20, world3Pos.z, t));
			}
			if(curWorld!=0){
				L1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.1f, 0), L1.origPos.z,true).x, GetWorldPointFromScreen(new Vector2(-0.1f, 0), L1.origPos.z,true).x, Mathf.Min(transPos*1.5f,1));
			}
			if(curWorld!=2){
				R1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.9f, 0), R1.origPos.z,true).x, GetWorldPointFromScreen(new Vector2(1.1f, 0), R1.origPos.z,true).x, Mathf.Min(transPos*1.5f,1));
			}
        }
		if(isEntering){
			// The entering tweens finish at transPos 0.5 because their factor is 2.
			logo.transform.position = new Vector3(logoStartPos.x,Tween.easeInOutBack(logoStartPos.y, GetWorldPointFromScreen(new Vector2(0, -0.2f), logoStartPos.z).y, Mathf.Min(transPos*2,1)),logoStartPos.z);
                                            			
			world1.transform.position = new Vector3(Tween.easeInOutBack(world1Pos.x, GetWorldPointFromScreen(new Vector2(0.5f - curWorld, 0), world1Pos.z).x, Mathf.Min(transPos*2,1)),
                                            			Tween.easeInOutBack(world1Pos.y, GetWorldPointFromScreen(new Vector2(0, -0.2f), world1Pos.z).y, Mathf.Min(transPos*2,1)),
                                            			Tween.easeInOutBack(world1Pos.z, -20, Mathf.Min(transPos*2,1)));
			
            world2.transform.position = new Vector3(Tween.easeInOutBack(world2Pos.x, GetWorldPointFromScreen(new Vector2(1.5f - curWorld, 0), world1Pos.z).x, Mathf.Min(transPos*2,1)),
                                            			Tween.easeInOutBack(world2Pos.y, GetWorldPointFromScreen(new Vector2(0, -0.2f), world1Pos.z).y, Mathf.Min(transPos*2,1)),
                                            			Tween.easeInOutBack(world2Pos.z, -20, Mathf.Min(transPos*2,1)));
			
            world3.transform.position = new Vector3(Tween.easeInOutBack(world3Pos.x, GetWorldPointFromScreen(new Vector2(2.5f - curWorld, 0), world1Pos.z).x, Mathf.Min(transPos*2,1)),
                                            			Tween.easeInOutBack(world3Pos.y, GetWorldPointFromScreen(new Vector2(0, -0.2f), world1Pos.z).y, Mathf.Min(transPos*2,1)),
                                            			Tween.easeInOutBack(world3Pos.z, -20, Mathf.Min(transPos*2,1)));
			// Only the buttons that can page from curWorld are brought in.
			if(curWorld!=0){
				L1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(-0.1f, 0), L1.origPos.z,true).x, GetWorldPointFromScreen(new Vector2(0.1f, 0), L1.origPos.z,true).x, Mathf.Min(transPos*1.5f,1));
			}
			if(curWorld!=2){
				R1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(1.1f, 0), R1.origPos.z,true).x, GetWorldPointFromScreen(new Vector2(0.9f, 0), R1.origPos.z,true).x, Mathf.Min(transPos*1.5f,1));
			}
		}
		if(inWorldTrans){
			// worldTransPos runs from 0 to 1 over transDuration and is set to exactly 1 on the
			// last frame, so the worlds land on the new layout.
			transTime += Time.deltaTime;
			worldTransPos = transTime/transDuration;
			if(transTime >= transDuration){
				worldTransPos = 1;
				inWorldTrans = false;
			}
			// Only x changes while paging; y and z keep what the entering tween left.
			world1.transform.position = new Vector3(
				Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.5f-lastWorld,0), world1Pos.z).x,GetWorldPointFromScreen(new Vector2(0.5f-curWorld,0), world1Pos.z).x, worldTransPos),
				                       			world1.transform.position.y,
				                       			world1.transform.position.z);
			
            world2.transform.position = new Vector3(
				Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(1.5f-lastWorld,0), world1Pos.z).x,GetWorldPointFromScreen(new Vector2(1.5f-curWorld,0), world1Pos.z).x, worldTransPos),
				                       			world2.transform.position.y,
				                       			world2.transform.position.z);
			
            world3.transform.position = new Vector3(
				Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(2.5f-lastWorld,0), world1Pos.z).x,GetWorldPointFromScreen(new Vector2(2.5f-curWorld,0), world1Pos.z).x, worldTransPos),
				                       			world3.transform.position.y,
				                       			world3.transform.position.z);
			
			// The branches below run after this one and, where their conditions hold, overwrite
			// the same button's x, since the last value assigned in a frame is the one shown.
			if(curWorld == 0){
				if(lastWorld == 1){
                    L1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.1f, 0), L1.origPos.z,true).x, GetWorldPointFromScreen(new Vector2(-0.1f, 0), L1.origPos.z,true).x, Mathf.Min(worldTransPos*1.5f,1));
				}
				R1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(1.1f, 0), R1.origPos.z,true).x, GetWorldPointFromScreen(new Vector2(0.9f, 0), R1.origPos.z,true).x, Mathf.Min(worldTransPos*1.5f,1));
			}
			// In the first half, buttons shown for lastWorld slide out at double speed. In the
			// second half, buttons valid for curWorld slide back in; at worldTransPos 0.75 their t
			// is 0.5.
			if(worldTransPos < 0.5f){
				if(lastWorld != 0){
					L1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.1f, 0), L1.origPos.z,true).x, GetWorldPointFromScreen(new Vector2(-0.1f, 0), L1.origPos.z,true).x, Mathf.Min(worldTransPos*2,1));
				}
				if(lastWorld != 2){
					R1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.9f, 0), R1.origPos.z,true).x, GetWorldPointFromScreen(new Vector2(1.1f, 0), R1.origPos.z,true).x, Mathf.Min(worldTransPos*2,1));
                }
			}else{
				if(curWorld != 0){
					L1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(-0.1f, 0), L1.origPos.z,true).x, GetWorldPointFromScreen(new Vector2(0.1f, 0), L1.origPos.z,true).x, Mathf.Min((worldTransPos-0.5f)*2,1));
				}
				if(curWorld != 2){
					R1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(1.1f, 0), R1.origPos.z,true).x, GetWorldPointFromScreen(new Vector2(0.9f, 0), R1.origPos.z,true).x, Mathf.Min((worldTransPos-0.5f)*2,1));
				}
			}
		}
		// Next and Prev, the callbacks given to these buttons, return early at worlds 2 and 0 and
		// during a paging move.
		if(!isEntering && !isExiting && !inWorldTrans){
			if(InputHandler.instance.nextPage.onDown){
				R1.Press();
			}
			
			if(InputHandler.instance.prevPage.onDown){
				L1.Press();
			}
		}
    }
	
	/// <summary>
	/// Ignored while a move is already running. Otherwise it makes the level selection screen exit
	/// with loadNewWorldOnExit set. It also records lastWorld before overwriting curWorld, because
	/// the Update tweens use lastWorld as their start layout.
	/// </summary>
	public void StartWorldTranstion(int _newWorld){
		if(inWorldTrans){
			return;
		}
		levelSelectionScreen.loadNewWorldOnExit = true;
		levelSelectionScreen.Exit();
		levelSelectionScreen.transOffTime = 1;
		inWorldTrans = true;
		transTime = 0;
		worldTransPos = 0;
		lastWorld = curWorld;
		curWorld = _newWorld;
	}
	
	public void Next(){
		if(curWorld == 2 || inWorldTrans){
			return;
		}
		StartWorldTranstion(curWorld+1);
    }
	
	public void Prev(){
		if(curWorld == 0 || inWorldTrans){
			return;
		}
		StartWorldTranstion(curWorld-1);
	}
	
	public override void GoBack(){
		ExitAndOpenScreen(MainMenuScreen.Create);
    }
	
	/// <summary>
	/// Builds the screen with 1.5-second transitions and creates its paired LevelSelectionScreen,
	/// which StartWorldTranstion later drives.
	/// </summary>
	public static void Create(){
		WorldSelectionScreen worldSelectorScreen = MenuHandler.instance.gameObject.AddComponent<WorldSelectionScreen>();
		worldSelectorScreen.transOnTime = 1.5f;
		worldSelectorScreen.transOffTime = 1.5f;
		worldSelectorScreen.levelSelectionScreen = LevelSelectionScreen.Create();
        worldSelectorScreen.menuName = MenuSound.MenuName.WORLD_SELECT;
    }
}
