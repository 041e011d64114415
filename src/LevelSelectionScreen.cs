/*
 * Shows one world's level grid: five row bars captioned with level names, a world subtitle, and up
 * to twenty level buttons laid out four per row, each locked or starred from save data. Update
 * slides the bars vertically and the buttons horizontally during entering and exiting, and fades
 * the subtitle. HandleButtonInput moves curIndex across the grid for directional input and skips
 * locked or missing cells. Choosing a level sets flags that ExitScreen reads to start that level;
 * when the save reports no completed level, the choice goes through LoadIntro to the Intro scene
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelectionScreen : MenuScreen {
	Label bar1;
	Label bar2;
	Label bar3;
	Label bar4;
	Label bar5;
	Label title;
	/// <summary>
	/// ExitScreen reads this flag. When it is set, a fresh LevelSelectionScreen is created and
	/// registered on the WorldSelectionScreen as this one exits.
	/// </summary>
	public bool loadNewWorldOnExit;
	bool loadLevelOnExit;
	List<LabelButton> levels = new List<LabelButton>();
	/// <summary>
	/// Start lowers this to 18 for world 2 and copies it into highestIndex, which bounds grid
	/// navigation.
	/// </summary>
	int numLevels = 20;
	
	public void Start() {
		base.Start();
		// Each world owns five rows in Consts.levelNames, so row k of world w is entry w*5 + k.
		// All five bars share one material, picked from the first bar's list at the world's index.
		bar1 = Label.CreateLabel(Consts.levelNames[WorldSelectionScreen.curWorld*5, SettingsHandler.LANGUAGE], Label.LabelType.LEVEL_SELECTION_BAR, new Vector2( 0.13f, 0.27f), 1.65f, this);
		Material[] barMats = new Material[] { bar1.transform.GetChild(0).renderer.materials[WorldSelectionScreen.curWorld] };
		bar1.transform.GetChild(0).renderer.materials = barMats;
		bar2 = Label.CreateLabel(Consts.levelNames[WorldSelectionScreen.curWorld*5+1, SettingsHandler.LANGUAGE], Label.LabelType.LEVEL_SELECTION_BAR, new Vector2( 0.13f, 0.40f), 1.65f, this);
		bar2.transform.GetChild(0).renderer.materials = barMats;
		bar3 = Label.CreateLabel(Consts.levelNames[WorldSelectionScreen.curWorld*5+2, SettingsHandler.LANGUAGE], Label.LabelType.LEVEL_SELECTION_BAR, new Vector2( 0.13f, 0.53f), 1.65f, this);
		bar3.transform.GetChild(0).renderer.materials = barMats;
		bar4 = Label.CreateLabel(Consts.levelNames[WorldSelectionScreen.curWorld*5+3, SettingsHandler.LANGUAGE], Label.LabelType.LEVEL_SELECTION_BAR, new Vector2( 0.13f, 0.66f), 1.65f, this);
		bar4.transform.GetChild(0).renderer.materials = barMats;
		bar5 = Label.CreateLabel(Consts.levelNames[WorldSelectionScreen.curWorld*5+4, SettingsHandler.LANGUAGE], Label.LabelType.LEVEL_SELECTION_BAR, new Vector2( 0.13f, 0.79f), 1.65f, this);
		bar5.transform.GetChild(0).renderer.materials = barMats;

		// we want this set off because we have our manual transition code.
		bar1.y = bar2.y = bar3.y = bar4.y = bar5.y = 10000;

		title = Label.CreateLabel(Consts.worldSubTitle[WorldSelectionScreen.curWorld, SettingsHandler.LANGUAGE], Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.1f), 3.0f, this);
		title.ChangeAlpha(0f);

		if (WorldSelectionScreen.curWorld == 2)
			numLevels = 18;

		int highestCompleted = SaveHandler.Instance.GetHighestCompletedLevel();
		highestIndex = numLevels;

		for(int i = 0; i < numLevels; i++) {
			// Buttons show the global level number i + 1 + world*20. They start off-screen at x
			// 1.1 plus 0.2 per column, and their rows are 0.13 apart from 0.255, in step with the
			// bars. For world 1, i = 5 is labelled 26 and sits in column 1 of row 1.
			LabelButton level = LabelButton.CreateButton((i + 1 + WorldSelectionScreen.curWorld * 20) + "", LabelButton.ButtonType.LEVEL_BUTTON, new Vector2(1.1f + (i % 4)*0.2f, 0.255f + (i/4)*0.13f), 2f, StartLevel, i, "", this);
			Transform starGfx = level.transform.FindChild("StarGfx");
			// A level is open when the highest completed level is at least its zero-based global
			// index, so a save reporting 23 opens world 1 up to its fourth button. An open button
			// keeps only the star material for its star count. A locked button loses its number
			// and shows material 4, lowered and shrunk.
			if (highestCompleted >= i+WorldSelectionScreen.curWorld*20) {
				int starsCompleted = SaveHandler.Instance.GetStarsForLevel(i + WorldSelectionScreen.curWorld * 20);
				starGfx.renderer.materials = new Material[] { starGfx.renderer.materials[starsCompleted] };
			} else {
				level.SetText("");
				starGfx.renderer.materials = new Material[] { starGfx.renderer.materials[4] };
				starGfx.localPosition = new Vector3(0, -1, 1);
				starGfx.localScale = new Vector3(0.75f, 0.75f, 1f);

				level.locked = true;
			}

			levels.Add(level);

			// With a joypad, the first button is selected only if it is unlocked.
			if (i == 0 && SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD && level.locked == false) {
				curIndex = 0;
				levels[i].Activate();
			}
		}

		MenuHandler.instance.ShowBackButton();
		MenuHandler.instance.SetBackButtonText(Consts.back[SettingsHandler.LANGUAGE]);

		CursorHandler.ShowCursor();
	}
	
	public void Update () {

		base.Update();

		if (isExiting) {			
			// On exit, each bar rises off the top only after transPos passes 0.5, with rates from
			// 2 up to 2.8 for the lower bars. Buttons slide back to their start x, each one 0.05
			// further along the curve than the one before. The subtitle fades from alpha 0.9 to 0
			// by transPos 0.3.
			bar1.y = Tween.easeInOutBack(bar1.origPos.y, GetWorldPointFromScreen(new Vector2(0, 1.25f), bar1.origPos.z).y, transPos > 0.5f ? (transPos - 0.5f) * 2f : 0);
			bar2.y = Tween.easeInOutBack(bar2.origPos.y, GetWorldPointFromScreen(new Vector2(0, 1.4f), bar2.origPos.z).y, transPos > 0.5f ? (transPos - 0.5f) * 2.2f : 0);
			bar3.y = Tween.easeInOutBack(bar3.origPos.y, GetWorldPointFromScreen(new Vector2(0, 1.55f), bar3.origPos.z).y, transPos > 0.5f ? (transPos - 0.5f) * 2.4f : 0);
			bar4.y = Tween.easeInOutBack(bar4.origPos.y, GetWorldPointFromScreen(new Vector2(0, 1.7f), bar4.origPos.z).y, transPos > 0.5f ? (transPos - 0.5f) * 2.6f : 0);
			bar5.y = Tween.easeInOutBack(bar5.origPos.y, GetWorldPointFromScreen(new Vector2(0, 1.85f), bar5.origPos.z).y, transPos > 0.5f ? (transPos - 0.5f) * 2.8f : 0);

			for (int i = 0; i < numLevels; i++) {
				levels[i].x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.5f + (i % 4) * 0.125f, 0), levels[i].origPos.z).x, levels[i].origPos.x, transPos * 2.4f + (i) * 0.05f);
			}

			if (transPos < 0.3f) {
				title.ChangeAlpha((0.3f - transPos) * 3.0f);
			} else {
				title.ChangeAlpha(0);
			}
		} 

		if (isEntering)  {
			// On entry, the bars drop from above: bar1 reaches its place at transPos 0.5 and bar5
			// at 0.625. Buttons begin moving at 0.5. Button 0 arrives at 0.75 and button 19 at
			// 0.9875, since each lags by 0.05. The subtitle fades in from 0.6.
			bar1.y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0, 1.25f), bar1.origPos.z).y, bar1.origPos.y, Mathf.Min(transPos * 2f, 1f));
			bar2.y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0, 1.4f), bar2.origPos.z).y, bar2.origPos.y, Mathf.Min(transPos * 1.9f, 1f));
			bar3.y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0, 1.55f), bar3.origPos.z).y, bar3.origPos.y, Mathf.Min(transPos * 1.8f, 1f));
			bar4.y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0, 1.7f), bar4.origPos.z).y, bar4.origPos.y, Mathf.Min(transPos * 1.7f, 1f));
			bar5.y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0, 1.85f), bar5.origPos.z).y, bar5.origPos.y, Mathf.Min(transPos * 1.6f, 1f));

			for (int i = 0; i < numLevels; i++) {
				levels[i].x = Tween.easeInOutBack(levels[i].origPos.x, GetWorldPointFromScreen(new Vector2(0.5f + (i % 4) * 0.125f, 0), levels[i].origPos.z).x, Mathf.Min((transPos - 0.5f) * 4f - (i) * 0.05f, 1f));
			}

			if (transPos > 0.6f) {
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 3.0f, 1f));
			} else {
				title.ChangeAlpha(0);
			}
		}
	}

	/// <summary>
	/// Grid navigation over curIndex, where GetButtonWithIndex returns -1 for an index with no
	/// button. Up and down move by four (one row) and wrap through twenty. Left and right move
	/// within a row of four and wrap to its other end.
	/// </summary>
	public override void HandleButtonInput() {
		if (InputHandler.instance.menuUp.onDown) {
			int lastButton = GetButtonWithIndex(curIndex); 
			// When highestIndex is under 19, as in the 18-level world, the bottom row has no
			// columns 2 and 3. Going up from those top cells therefore lands on 14 or 15 instead.
			if (curIndex == 2 && highestIndex < 19) {
				curIndex = 14;
			} else if (curIndex == 3 && highestIndex < 19) {
				curIndex = 15;
			} else {
				curIndex -= 4;
			}

			// Wrapping past the top adds 20, then keeps stepping up a row while the cell holds a
			// locked button.
			if (curIndex < 0) {
				curIndex += 20;
				while(curIndex <= highestIndex) {
					int index = GetButtonWithIndex(curIndex);
					if (index != -1 && buttons[index].locked == true) {
						curIndex -= 4;
					} else {
						break;
					}
				}
			}
		} else if (InputHandler.instance.menuDown.onDown) {
			int lastButton = GetButtonWithIndex(curIndex); 

			curIndex += 4;
			
			while(curIndex <= highestIndex) {
				int index = GetButtonWithIndex(curIndex);
				if (index != -1 && buttons[index].locked == true) {
					curIndex += 4;
				} else {
					break;
				}
			}
			
			// A move that passes the last button but stays under 20 skips one more row before the
			// wrap. In a 20-level world, going down from 17 gives 21, and subtracting 20 lands on
			// 1.
			if (curIndex > highestIndex && curIndex < 20) {
				curIndex += 4;
			}

			if (curIndex >= highestIndex)
				curIndex -= 20;
		}

		if (InputHandler.instance.menuRight.onDown) {
			int buttonId = GetButtonWithIndex(curIndex);
			// Horizontal moves apply only from a level button or an empty cell. After the step,
			// the loop backs left past missing or locked cells, so the cursor settles on the
			// nearest open button at or left of the target.
			if (buttonId == -1 || buttons[buttonId].btnType == LabelButton.ButtonType.LEVEL_BUTTON) {
				if (curIndex % 4 == 3)
					curIndex -= 3;
				else
					curIndex++;


				while(curIndex <= highestIndex) {
					int index = GetButtonWithIndex(curIndex);
					if (index == -1 || buttons[index].locked == true) {
						curIndex--;
					} else {
						break;
					}
				}
			}
		} else if (InputHandler.instance.menuLeft.onDown) {
			int buttonId = GetButtonWithIndex(curIndex);


			if (buttonId == -1 || buttons[buttonId].btnType == LabelButton.ButtonType.LEVEL_BUTTON) {
				if (curIndex % 4 == 0)
					curIndex += 3;
				else
					curIndex--;

				while(curIndex >= 0) {
					int index = GetButtonWithIndex(curIndex);
					if (index == -1 || buttons[index].locked == true) {
						curIndex--;
					} else {
						break;
					}
				}
			}

			// Moving left past index 0 restarts from highestIndex and walks down to the last open
			// button.
			if (curIndex < 0) {
				curIndex = highestIndex;
				while(curIndex >= 0) {
					int index = GetButtonWithIndex(curIndex);
					if (index == -1 || buttons[index].locked == true) {
						curIndex--;
					} else {
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Exits both this screen and the world selection. When the save reports 0 as the highest
	/// completed level, the state switches to INTRO and the transition calls LoadIntro. Both exit
	/// flags are then cleared, so ExitScreen neither starts a level nor opens a new world.
	/// </summary>
	public void StartLevel() {
		MenuHandler.instance.HideBackButton();
		loadLevelOnExit = true;
		Exit();
		WorldSelectionScreen parent = this.gameObject.GetComponent<WorldSelectionScreen>();
		parent.gotoLevelOnExit = true;
		parent.Exit();

		if (SaveHandler.Instance.GetHighestCompletedLevel() == 0) {
			MenuHandler.instance.state = MenuHandler.MenuStates.INTRO;
			Transition.GetInstance().TransOut("LoadIntro", this.gameObject);
			loadLevelOnExit = false;
			loadNewWorldOnExit = false;
		}
	}

	protected override void ExitScreen() {
		base.ExitScreen();

		Destroy(bar1.gameObject);
		Destroy(bar2.gameObject);
		Destroy(bar3.gameObject);
		Destroy(bar4.gameObject);
		Destroy(bar5.gameObject);
		Destroy(title.gameObject);

		if (loadNewWorldOnExit == true) {
			LevelSelectionScreen screen = LevelSelectionScreen.Create();
			WorldSelectionScreen parent = this.gameObject.GetComponent<WorldSelectionScreen>();
			parent.levelSelectionScreen = screen;
			screen.transOnTime = 1;
		}

		if (loadLevelOnExit == true) {
			WorldSelectionScreen parent = this.gameObject.GetComponent<WorldSelectionScreen>();
			parent.gotoLevelOnExit = true;
			parent.Exit();
			// The level number is curIndex + 1 + world*20, the same number shown on the button;
			// for world 1 and curIndex 3 that is 24.
			LoadHandler.GetInstance().StartLevel(curIndex + 1 + WorldSelectionScreen.curWorld * 20);
			MenuHandler.instance.state = MenuHandler.MenuStates.LOADSCREEN;
		}
	}

	public static LevelSelectionScreen Create() {
		LevelSelectionScreen comp = MenuHandler.instance.gameObject.AddComponent<LevelSelectionScreen>();
		comp.transOnTime = 1.5f;
		comp.transOffTime = 1.5f;
		comp.menuName = MenuSound.MenuName.LEVEL_SELCET;
		return comp;
	}

	/// <summary>
	/// The world screen gets zero exit time, and ExitScreen is called directly just before the
	/// Intro scene is loaded.
	/// </summary>
	public void LoadIntro() {
		transOffTime = 0.5f;
		WorldSelectionScreen c = GetComponent<WorldSelectionScreen>();
		c.transOffTime = 0f;
		c.Exit();
		MenuHandler.instance.HideBackButton();
		ExitScreen();
		Application.LoadLevel("Intro");
	}

	public override void OnEntered() {
		base.OnEntered();
	}

	public override void GoBack() {
		base.GoBack();
		ExitAndOpenScreen(null);
	}
}
