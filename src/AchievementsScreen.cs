/*
 * Shows achievements as four pages side by side that slide sideways, with L1 and R1 buttons
 * stepping between them. Start builds the pages from AchievementHelper.achievements and looks up
 * the logo and planets objects. Update then runs three animations from shared state: the base
 * class's transPos while entering or exiting, and schemeTransPos while Next or Prev has set
 * inTrans. selectedIndex decides which page is centred and which edge buttons are shown.
 * lastSelectedIndex holds the page being left, so a slide can start from it. Paging input is
 * ignored until any running animation finishes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



public class AchievementsScreen : MenuScreen
{
	
	private Label title;
	
	private LabelButton L1;
	private LabelButton R1;
	/// <summary>
	/// Seconds a page switch takes; transTime is divided by it to get schemeTransPos from 0 to 1.
	/// </summary>
	private float transDuration = 1.0f;
	
	private int selectedIndex = 0;
	private float schemeTransPos = 0.0f;
	
	
	/// <summary>
	/// Set by Next or Prev and cleared by Update once transTime reaches transDuration; while set,
	/// further paging is refused.
	/// </summary>
	private bool inTrans = false;
	private float transTime = 0f;
	private int lastSelectedIndex = 0;
	
	private List<GameObject> achievements = new List<GameObject>();
	
	private const float l1_r1_y_pos = 0.92f;
	private const float l1_pos = 0.12f;
	private const float r1_pos = 1.0f - l1_pos;
	/// <summary>
	/// Horizontal distance in screen units between neighbouring pages, so page i is placed at x 0.5
	/// + 1.2 * i.
	/// </summary>
	private const float screenSpace = 1.2f;
	
	
	/// <summary>
	/// World depth used when page positions are converted from screen points during the slide
	/// animations.
	/// </summary>
	private float hintDepth = 10.0f;
	private Vector3 logoStartPos;
	private Vector3 planetsBtnPos;
	private GameObject logo;
	private GameObject planets;
	
	public AchievementsScreen()
	{
	
	}
	
	public override void Start()
	{
		base.Start();
		
		title = Label.CreateLabel(Consts.achievements[SettingsHandler.LANGUAGE].ToUpper(), Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.15f), 3f, this);
		title.ChangeAlpha(0f);
		
		// Pages 0 to 2 hold two columns of three achievements each and page 3 holds one column, 21
		// panels in all.
		for(int i = 0; i < 4; i++)
		{
			GameObject achievementPage = new GameObject("Achievement screen " + i);
			
			achievementPage.transform.position = MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f + screenSpace * i, 0.1f), 1f, true);
			
			//Create new achievement panels
			for(int j = 0; j < 3; j++)
			{
				for(int k = 0; k < (i == 3 ? 1 : 2); k++)
				{
					// Index is i * 6 + k * 3 + j, so each column holds three consecutive
					// achievements; for example page 1, column 1, row 2 reads achievement 6 + 3 +
					// 2 = 11.
					AchievementDescription achievement = AchievementHelper.achievements[i * 6 + k * 3 + j];
					// Panel x adds the page offset and 0.4 per column to 0.15; y steps down by 0.2
					// per row from 0.33.
					Label info = Label.CreateLabel(achievement.Name, Label.LabelType.ACHIEVEMENT_INFO, new Vector2(0.15f + screenSpace * i + k * 0.4f, 0.33f + 0.2f * j), 1.5f, this);
					info.transform.parent = achievementPage.transform;
					
					//Write description
					info.transform.FindChild("description").GetComponent<TextMesh>().text = achievement.IsUnlocked ? achievement.DescriptionDone : achievement.Description;
					
					//Write date
					info.transform.FindChild("dateUnlocked").GetComponent<TextMesh>().text = achievement.IsUnlocked ? string.Format(Consts.unlocked[SettingsHandler.LANGUAGE], achievement.UnlockDate) : Consts.notUnlockedYet[SettingsHandler.LANGUAGE];
					
					// The picture keeps only one material from its array: index 0 for a locked
					// achievement, or Id + 1 once it is unlocked.
					Renderer image = info.transform.FindChild("pic").renderer;
					
					if(achievement.IsUnlocked)
					{
						image.materials = new Material[] { image.materials[achievement.Id + 1] };
					}
					else
					{
						image.materials = new Material[] { image.materials[0] };
					}
					
					// Only panels in the middle row get their progress bar cut down to its first
					// material.
					if(j == 1)
					{
						Renderer progressBar = info.transform.FindChild("bar").renderer;
						progressBar.materials = new Material[] { progressBar.materials[0] };
					}
				}
			}
			
			achievements.Add(achievementPage);
		}
		
		//Add buttons
		L1 = LabelButton.CreateButton("", LabelButton.ButtonType.L1_BUTTON, new Vector3(-0.1f, l1_r1_y_pos), 1.5f, Prev, 1, "prevPage", this);
		R1 = LabelButton.CreateButton("", LabelButton.ButtonType.R1_BUTTON, new Vector3(1.1f, l1_r1_y_pos), 1.5f, Next, 2, "nextPage", this);
		
		
		// The logo and planets positions are captured here so the entering animation can move them
		// from where they currently are.
		logo = GameObject.Find("logo");
		planets = GameObject.Find("planets");
		logoStartPos = logo.transform.position;
		planetsBtnPos = planets.transform.position;
	}
	
	//Debug method for changing layers in runtime
	private void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform child in root)
			MoveToLayer(child, layer);
	}
	
	
	public override void Update()
	{
		base.Update();
		
		// While exiting, the title fades from 0.9 to 0 by transPos 0.3, and visible buttons leave
		// at 1.5 times the speed, done by transPos 2/3.
		if(isExiting)
		{
			//Animate title alpha
			if(transPos < 0.3f)
			{
				title.ChangeAlpha((0.3f - transPos) * 3f);
			}
			else
			{
				title.ChangeAlpha(0f);
			}
			
		
			//Animate screens
			for(int i = 0; i < achievements.Count; i++)
			{
				// Each page ends at x 0.5 + 1.2 * (i - Count - 1); with four pages, page 3 goes to
				// 0.5 - 2.4 = -1.9 and page 0 to -5.5, so all pages end at negative x.
				Vector3 newPos = achievements[i].transform.position;
				newPos.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f + screenSpace * (i - selectedIndex), 0f), hintDepth).x, 
										MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f + screenSpace * ((i - achievements.Count) - 1), 0f), hintDepth).x, transPos);
				
				achievements[i].transform.position = newPos;
			}
			
			//Animate label & icon buttons
			if(selectedIndex != 0)
			{
				L1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(l1_pos, 0f), L1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(-0.1f, 0f), L1.origPos.z).x, Mathf.Min(transPos * 1.5f, 1f));
			}
			
			if(selectedIndex != achievements.Count - 1)
			{
				R1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(r1_pos, 0f), R1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(1.1f, 0f), R1.origPos.z).x, Mathf.Min(transPos * 1.5f, 1f));
			}
		}
		
		// While entering, the logo moves toward screen y -0.2 and the planets toward screen y 2 at
		// double speed. Because selectedIndex starts at 0, only R1 slides in.
		if(isEntering)
		{
			if(transPos > 0.6f)
			{
				// The title starts fading in after transPos passes 0.6 and is fully opaque at
				// 0.85.
				title.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 4f, 1f));
			}
			else
			{
				title.ChangeAlpha(0f);
			}
			
			logo.transform.position = new Vector3(logoStartPos.x, Tween.easeInOutBack(logoStartPos.y, MenuScreen.GetWorldPointFromScreen(new Vector2(0f, -0.2f), logoStartPos.z, false).y, Mathf.Min(transPos * 1.5f, 1f)), logoStartPos.z);
			planets.transform.position = new Vector3(planetsBtnPos.x, Tween.easeInOutBack(planetsBtnPos.y, MenuScreen.GetWorldPointFromScreen(new Vector2(0f, 2f), planetsBtnPos.z, false).y, Mathf.Min(transPos * 2f, 1f)), planetsBtnPos.z);
		
			if(selectedIndex != 0)
			{
				L1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(-0.1f, 0f), L1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(l1_pos, 0f), L1.origPos.z).x, Mathf.Min(transPos * 1.5f, 1f));
			}
			
			if(selectedIndex != achievements.Count - 1)
			{
				R1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(1.1f, 0f), R1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(r1_pos, 0f), R1.origPos.z).x, Mathf.Min(transPos * 1.5f, 1f));
			}
		}
		
		if(inTrans)
		{
			// Page switches run on their own clock from Time.deltaTime rather than on transPos.
			transTime += Time.deltaTime;
			schemeTransPos =  transTime / transDuration;
		
			if(transTime >= transDuration)
			{
				schemeTransPos = 1f;
				inTrans = false;
			}
			
			float s = MenuScreen.TransDelay(schemeTransPos, 0.25f, 1.5f);
			
			//Animate screens
			for(int i = 0; i < achievements.Count; i++)
			{
				// Each page slides from its offset against lastSelectedIndex to its offset against
				// selectedIndex; going from page 0 to page 1, page 1 moves from x 1.7 to 0.5.
				Vector3 newPos = achievements[i].transform.position;
				newPos.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f + screenSpace * (i - lastSelectedIndex), 0f), hintDepth).x, 
										MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f + screenSpace * (i - selectedIndex), 0f), hintDepth).x, s);
				
				achievements[i].transform.position = newPos;
			}
			
			//Animate label & icon buttons
			if(schemeTransPos < 0.5f)
			{
				if(lastSelectedIndex != 0)
				{
					L1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(l1_pos, 0f), L1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(-0.1f, 0f), L1.origPos.z).x, Mathf.Min(schemeTransPos * 2f, 1f));
				}
				
				if(lastSelectedIndex != achievements.Count - 1)
				{
					R1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(r1_pos, 0f), R1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(1.1f, 0f), R1.origPos.z).x, Mathf.Min(schemeTransPos * 2f, 1f));
				}
			
			}
			else
			{
				if(selectedIndex != 0)
				{
					L1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(-0.1f, 0f), L1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(l1_pos, 0f), L1.origPos.z).x, Mathf.Min((schemeTransPos - 0.5f) * 2f, 1f));
				}
				
				if(selectedIndex != achievements.Count - 1)
				{
					R1.x = Tween.easeInOutBack(MenuScreen.GetWorldPointFromScreen(new Vector2(1.1f, 0f), R1.origPos.z).x, MenuScreen.GetWorldPointFromScreen(new Vector2(r1_pos, 0f), R1.origPos.z).x, Mathf.Min((schemeTransPos - 0.5f) * 2f, 1f));
				}
			}	
		}
	}
	
	public override void HandleButtonInput()
	{
		base.HandleButtonInput();
		
		// The pad buttons act through the on-screen buttons' Press rather than calling Next or
		// Prev directly.
		if(!isEntering && !isExiting && !inTrans)
		{
			if(InputHandler.instance.nextPage.onDown)
			{
				R1.Press();
			}
			
			if(InputHandler.instance.prevPage.onDown)
			{
				L1.Press();
			}
		}
	}
	
	public void Next()
	{
		// Refuses to go past the last page or to restart a slide in progress; lastSelectedIndex
		// must be stored before selectedIndex changes so that Update starts the slide from the old
		// page.
		if(selectedIndex == achievements.Count - 1 || inTrans)
			return;
		
		inTrans = true;
		transTime = 0f;
		schemeTransPos = 0f;
		lastSelectedIndex = selectedIndex;
		selectedIndex++;
	}
	
	public void Prev()
	{
		// Mirror of Next, stopping at the first page.
		if(selectedIndex == 0 || inTrans)
			return;
		
		inTrans = true;
		transTime = 0f;
		schemeTransPos = 0f;
		lastSelectedIndex = selectedIndex;
		selectedIndex--;
	}
	
	public static void Create()
	{
		// The screen lives as a component on the MenuHandler object, with a one-second transition
		// and the HINTS menu name.
		AchievementsScreen screen = MenuHandler.instance.gameObject.AddComponent<AchievementsScreen>();
		screen.transOnTime = 1.0f;
		screen.menuName = MenuSound.MenuName.HINTS;
	}
	
	public override void GoBack ()
	{
		base.GoBack();
		
		// Leaving this screen always opens the main menu.
		ExitAndOpenScreen(MainMenuScreen.Create);
	}
}
