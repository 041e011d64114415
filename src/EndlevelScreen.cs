/*
 * Shows the level-complete results. Start builds the title, the three counters, three stars, three
 * buttons and a field of balloons, awards the stars and saves the score before any animation runs.
 * Update then runs a fixed sequence: the entry tween, a count-up of time, pickups and secrets that
 * lights each earned star as its count finishes, a slide-in of the buttons, and then custom
 * left/right navigation. Button callbacks only set exit flags and call Exit, and ExitScreen later
 * reads those flags to choose where to go. Presses are ignored until counting and the button slide
 * have both finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EndlevelScreen : MenuScreen
{
    Label title;
    Label pickups;
    Label secrets;
    Label time;
    Label fastTime;
    LabelButton retry;
    LabelButton menu;
    LabelButton continueB;
    List<LabelIcon> stars;

    /// <summary>
    /// Vertical offset shared by the counter labels in Start and by their entry and exit tween
    /// targets, so changing it moves the labels and their targets together.
    /// </summary>
    float spacerY;
   
    /// <summary>
    /// Per-star result computed in Start, indexed 0 = time, 1 = pickups, 2 = secrets. Update reads
    /// it with countStep, so one index selects the counter, the flag and the star icon.
    /// </summary>
    bool[] rewardStars;

	// animation time variables:
	float countDuration = 0.5f;
	/// <summary>
	/// Durations in seconds. Each counter counts up for 0.5 s and then pauses for 0.25 s, so the
	/// three counters take 3 × 0.75 = 2.25 s before the buttons slide in over 1.5 s.
	/// </summary>
	float changingStepDuration = 0.25f;
	float showButtonsDuration = 1.5f;
	
	// animation variables:
	int countStep = 0;
	/// <summary>
	/// Seconds spent in the current phase. It is reset to 0 whenever a count, a pause or the button
	/// slide finishes, and the same variable is reused for each phase.
	/// </summary>
	float curCountTime = 0f;
	/// <summary>
	/// Together these form the phase state machine read in Update: changingStep marks the pause
	/// between counters, countDone ends counting, and showButtonsStep marks the button slide that
	/// follows.
	/// </summary>
	bool countDone = false;
	bool changingStep = false;
	bool showButtonsStep = false;
	
	// screen flow:
    bool drawHintsPopupOnExit = false;
    /// <summary>
    /// Exit flags set by the button callbacks and checked by ExitScreen in order. The hints popup
    /// flag only takes effect together with menuOnExit or continueOnExit.
    /// </summary>
    bool retryOnExit = false;
    bool menuOnExit = false;
    bool continueOnExit = false;
	bool upsellOnExit = false;
    bool outroOnExit = false;

	// balloon vars:
	List<LabelIcon> balloons = new List<LabelIcon>();
	/// <summary>
	/// Balloon count. It also divides the screen width, so balloon i starts at screen x i/100.
	/// </summary>
	int numBalloons = 100;
	float[] balloonSpeed;
	float curBalloonTime = 0f;
	float lastTime = 0f;
	float balloonDuration = 5f;
	
	public EndlevelScreen()
	{
	}

	public void Start()
	{
		base.Start();
		
		// try to get as much memory free as possible: 
        System.GC.Collect();
        Metronom.getInstance().musicPlay = false;

        MenuHandler.instance.state = MenuHandler.MenuStates.LEVELCOMPLETE;

        // Confetti is spawned once at the bottom centre of the screen, at depth 10.
        Instantiate(
			Resources.Load("Particles_Confetti"), 
		 	MenuScreen.GetWorldPointFromScreen(new Vector2(0.5f, 0f), 10), Quaternion.identity);

        float yTop = 1.1f;
        spacerY = 0.5f;

        // create and order labels:
        title = Label.CreateLabel(Consts.levelComplete[SettingsHandler.LANGUAGE], Label.LabelType.LEVEL_COMPLETE, new Vector2(0.5f, 1.1f), 3.5f, this);                       

        // Counters start at y = yTop + spacerY = 1.6 and are tweened to their resting row during
        // entry. Their x values of 0.32, 0.5 and 0.68 put time, pickups and secrets in three
        // columns.
        time = Label.CreateLabel(string.Empty, Label.LabelType.CENTERED_LABEL, new Vector2(0.32f, spacerY + yTop), 2.5f, this);
        fastTime = Label.CreateLabel(string.Empty, Label.LabelType.CENTERED_LABEL, new Vector2(0.32f, 0.56f + yTop), 1.5f, this);
        fastTime.changeText.color = Color.green;
        fastTime.renderer.material.color = Color.green;

        pickups = Label.CreateLabel(string.Empty, Label.LabelType.CENTERED_LABEL, new Vector2(0.5f, spacerY + yTop), 2.5f, this);
        secrets = Label.CreateLabel(string.Empty, Label.LabelType.CENTERED_LABEL, new Vector2(0.68f, spacerY + yTop), 2.5f, this);

        // Buttons are created beyond the right edge at x 1.25, 1.5 and 1.75 and slide to 0.25, 0.5
        // and 0.75 once counting is done. The indices 0, 1 and 2 give their order for navigation.
        retry = LabelButton.CreateButton(
            Consts.retry[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.LEVEL_COMPLETE_BUTTON, new Vector2(1.25f, 0.91f),
			1.5f, RetryLevel, 0, string.Empty, this);

        continueB = LabelButton.CreateButton(
            Consts.continueTxt[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.LEVEL_COMPLETE_BUTTON, new Vector2(1.5f, 0.91f),
			1.5f, Continue, 1, string.Empty, this);
		
            menu = LabelButton.CreateButton(
                Consts.select_level[SettingsHandler.LANGUAGE].ToUpper(), LabelButton.ButtonType.LEVEL_COMPLETE_BUTTON, new Vector2(1.75f, 0.91f),
            1.5f, GotoMenu, 2, string.Empty, this);

        stars = new List<LabelIcon>();
        for (int i = 0; i < 3; i++)
        {
            // x = 0.32 + i·0.18 gives 0.32, 0.5 and 0.68, so each star sits above the counter it
            // rewards.
            stars.Add(LabelIcon.CreateLabel(LabelIcon.LabelIconType.STAR, new Vector2(0.32f + (i * 0.18f), yTop + 0.2f), new Vector2(3.5f, 3.5f), this));
        }

        //set texts:
        pickups.SetText("0/" + GameHandler.instance.score.maxScore);
		secrets.SetText("0/" + GameHandler.instance.score.maxSecrets);
		time.SetText("0:00");	
		
		// 3 stars: 
		int idx = Application.loadedLevel - 2;
		// idx is the loaded scene index minus 2, while the level number saved below uses minus 1,
		// so entry 0 of fastTimeOnLevels belongs to scene index 2.
		fastTime.SetText("(" + Tools.ConvertSecsToTime(Consts.fastTimeOnLevels[idx]) + ")");
		rewardStars = new bool[3];
		// Each earned star adds 1 to score.starsEarned before that score is saved below. The time
		// star compares whole seconds: an inGameTime of 95.7 is cast to 95 and earns the star
		// against a target of 95 or more. Pickups and secrets need exact equality with their
		// maximums.
		for(int i = 0; i < 3; i++){
			if(i == 0){ // time
				rewardStars[0] = (int)GameHandler.instance.inGameTime <= Consts.fastTimeOnLevels[idx];
                if (rewardStars[0])
                {
                    GameHandler.instance.score.starsEarned += 1;
                }
			}
			else if(i == 1){ // pickups
				rewardStars[1] = GameHandler.instance.score.score == GameHandler.instance.score.maxScore;
                if (rewardStars[1])
                {
                    GameHandler.instance.score.starsEarned += 1;
                }
			}
			else if(i == 2){ // secrets
				rewardStars[2] = GameHandler.instance.score.secrets == GameHandler.instance.score.maxSecrets;
                if (rewardStars[2])
                {
                    GameHandler.instance.score.starsEarned += 1;
                }
			}
		}
		
		// balloons:
		balloonSpeed = new float[numBalloons];
		for(int i = 0; i < numBalloons; i++)
		{
			// Each balloon gets its own rise speed (0.5 to 2) and size (3 to 8). extraHeight adds
			// 0 to 10 to the starting screen y of 1.2, which staggers the balloons vertically.
			balloonSpeed[i] = UnityEngine.Random.Range(0.5f, 2f);
			float size = UnityEngine.Random.Range(3f, 8f);
            float extraHeight = UnityEngine.Random.Range(0f, 10f);
			balloons.Add(LabelIcon.CreateLabel(LabelIcon.LabelIconType.BALLOON, 
            new Vector3(i*(1f/numBalloons), 1f + 0.2f + extraHeight), new Vector2(size, size),
			this));
		}
		
        // save:
        GameHandler.instance.score.levelCompletionTime = GameHandler.instance.inGameTime;
        // Completion time and stars are written into the score object first, and it is then stored
        // under loadedLevel - 1, the same level number Continue and GotoMenu use.
        SaveHandler.Instance.AddLevelScore(Application.loadedLevel - 1, GameHandler.instance.score);

        AchievementHelper.CheckForNewAchievements(true);
        SaveHandler.Instance.SaveGame();
	}
	
	public void Update()
	{
		base.Update();

		// Balloons move once the entry transition is over, including during exit. Each frame a
		// balloon rises by 100·deltaTime·speed until its y reaches the world y of screen point y =
		// -0.5, and then it stays there.
		if(!this.isEntering)
        {
			// balloon:
			curBalloonTime += Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			for(int i = 0; i < balloons.Count; i++)
			{
				if(balloons[i].y < GetWorldPointFromScreen(new Vector2(0f, -0.5f), balloons[i].transform.position.z).y)
					balloons[i].y += (100f*Time.deltaTime)*balloonSpeed[i];
			}
		}
		
		if(!this.isEntering && !this.isExiting)
        {
        	if(!countDone){
				// counting animation:
        		curCountTime += Time.deltaTime;
				// The counting phase alternates a count-up for countStep with a pause. In both,
				// ratio is clamped with Mathf.Min, so it becomes exactly 1f and the equality
				// checks fire on the last frame.
				if(changingStep){
					// changing step
					float ratio = Mathf.Min((curCountTime/changingStepDuration), 1f);
					if(ratio == 1f){
						curCountTime = 0;
						changingStep = false;
					}
				}
				else{
					// doing counting animation:
					float ratio = Mathf.Min((curCountTime/countDuration), 1f);
					// Counts are linear in ratio and truncated. For example, at ratio 0.5 with an
					// inGameTime of 80 the label shows 40 seconds.
					if(countStep == 0){
						// time
						time.SetText(Tools.ConvertSecsToTime((int)Mathf.Lerp(0f, GameHandler.instance.inGameTime, ratio)));
					}
					if(countStep == 1){
						// pickups
	                	pickups.SetText(((int)Mathf.Lerp(0, GameHandler.instance.score.score, ratio) + "/" + GameHandler.instance.score.maxScore));
					}
					if(countStep == 2){
						// secrets
						secrets.SetText(((int)Mathf.Lerp(0, GameHandler.instance.score.secrets, ratio) + "/" + GameHandler.instance.score.maxSecrets));
					}
					
	                // When a count finishes, its star lights up with a sound and a particle splash
	                // only if it was earned. countStep then advances, and after step 2 countDone
	                // hands over to the button slide, so the pause flag set here no longer
	                // matters.
	                if (ratio == 1)
	                {
	                    // done
	                    if(rewardStars[countStep]){
                    		stars[countStep].renderer.materials[1].color = Color.white; // whole star
	                    	stars[countStep].renderer.materials[0].color = Color.clear; // white star
                    		stars[countStep].audio.Play();
	                    	Instantiate(Resources.Load("Particles_StarSplash"), stars[countStep].transform.position, Quaternion.identity);
						}
						countStep += 1;
						curCountTime = 0;
						changingStep = true;
						if(countStep > 2){
							countDone = true;
							showButtonsStep = true;
						}
	                }
				}
			}
			else if(showButtonsStep){
				// buttons step:
				curCountTime += Time.deltaTime;
				// Buttons ease from their creation x to screen x 0.25, 0.5 and 0.75 over
				// showButtonsDuration, and the cursor is shown on every frame of this phase.
				float ratio = Mathf.Min((curCountTime/showButtonsDuration), 1f);
                retry.x = Tween.easeInOutBack(retry.origPos.x, GetWorldPointFromScreen(new Vector2(0.25f, 0f), retry.origPos.z).x, Mathf.Min(ratio, 1f));
                continueB.x = Tween.easeInOutBack(continueB.origPos.x, GetWorldPointFromScreen(new Vector2(0.5f, 0f), continueB.origPos.z).x, Mathf.Min(ratio, 1f));
				menu.x = Tween.easeInOutBack(menu.origPos.x, GetWorldPointFromScreen(new Vector2(0.75f, 0f), menu.origPos.z).x, ratio);
				if(ratio == 1f){
					curCountTime = 0;
					showButtonsStep = false;
				}
				CursorHandler.ShowCursor();
			}
            else
            {
				// we need custom buttons input:
				if(InputHandler.instance.menuRight.onDown)
				{
					// In the idle phase, left and right move curIndex only when the current index
					// has no button or holds one of these LEVEL_COMPLETE_BUTTONs. The index wraps
					// between 0 and highestIndex: for example, with highestIndex 2, moving right
					// from 2 lands on 0.
					int btnIndex = GetButtonWithIndex(curIndex);
					if(btnIndex == -1|| buttons[btnIndex].btnType == LabelButton.ButtonType.LEVEL_COMPLETE_BUTTON)
						curIndex++;
					if(curIndex > highestIndex)
						curIndex = 0;
				}
				else if(InputHandler.instance.menuLeft.onDown)
				{
					int btnIndex = GetButtonWithIndex(curIndex);
					if(btnIndex == -1 || buttons[btnIndex].btnType == LabelButton.ButtonType.LEVEL_COMPLETE_BUTTON)
						curIndex--;
					if(curIndex < 0)
						curIndex = highestIndex;
				}
			}
		}
		
		// transitions:
        if (this.isEntering)
        {
            // Entry moves each element from its creation y to its resting row. The exit block and
            // OnEntered use the same resting targets, so all three must change together.
            this.title.y = Tween.easeInOutBack(title.origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.2f), title.origPos.z).y, Mathf.Min(transPos, 1f));

            this.pickups.y = Tween.easeInOutBack(pickups.origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.15f + spacerY), pickups.origPos.z).y, Mathf.Min(transPos, 1f));
            this.secrets.y = Tween.easeInOutBack(secrets.origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.15f + spacerY), secrets.origPos.z).y, Mathf.Min(transPos, 1f));
            this.time.y = Tween.easeInOutBack(time.origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.15f + spacerY), time.origPos.z).y, Mathf.Min(transPos, 1f));
            this.fastTime.y = Tween.easeInOutBack(fastTime.origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.21f + spacerY), time.origPos.z).y, Mathf.Min(transPos, 1f));
            for (int i = 0; i < 3; i++)
            {
                this.stars[i].y = Tween.easeInOutBack(stars[i].origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.4f), stars[i].origPos.z).y, Mathf.Min(transPos, 1f));
            }
        }

        // Exit reverses entry. Labels and stars tween from their resting rows to about screen y
        // -1.2 using transPos·2 clamped to 1, so they finish halfway through the exit. The buttons
        // slide back to their creation x, each timed through TransDelay with its own arguments.
        if (this.isExiting)
        {
            //  exiting the screen:
            this.title.y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0f, 0.2f), title.origPos.z).y, GetWorldPointFromScreen(new Vector2(0f, -1.2f), title.origPos.z).y, Mathf.Min(transPos * 2f, 1f));

            this.pickups.y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0f, 0.15f + spacerY), pickups.origPos.z).y, GetWorldPointFromScreen(new Vector2(0f, -1.2f + spacerY), pickups.origPos.z).y, Mathf.Min(transPos * 2f, 1f));
            this.secrets.y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0f, 0.15f + spacerY), secrets.origPos.z).y, GetWorldPointFromScreen(new Vector2(0f, -1.2f + spacerY), secrets.origPos.z).y, Mathf.Min(transPos * 2f, 1f));
            this.time.y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0f, 0.15f + spacerY), time.origPos.z).y, GetWorldPointFromScreen(new Vector2(0f, -1.2f + spacerY), time.origPos.z).y, Mathf.Min(transPos * 2f, 1f));
            this.fastTime.y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0f, 0.21f + spacerY), fastTime.origPos.z).y, GetWorldPointFromScreen(new Vector2(0f, -1.2f + spacerY), fastTime.origPos.z).y, Mathf.Min(transPos * 2f, 1f));
            for (int i = 0; i < 3; i++)
            {
                this.stars[i].y = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0f, 0.4f), stars[i].origPos.z).y, GetWorldPointFromScreen(new Vector2(0f, -0.8000001f), stars[i].origPos.z).y, Mathf.Min(transPos * 2f, 1f));
            }

            this.retry.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.25f, 0f), retry.origPos.z).x, retry.origPos.x, TransDelay(transPos, 0.6f, 1.1f));
            this.continueB.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.5f, 0f), continueB.origPos.z).x, continueB.origPos.x, TransDelay(transPos, 0.55f, 1.2f));
            this.menu.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.75f, 0f), menu.origPos.z).x, menu.origPos.x, TransDelay(transPos, 0.5f, 1.3f));
        }
    }

	/// <summary>
	/// Empty override, so the base class input handling never runs. Navigation is done in Update
	/// instead.
	/// </summary>
	public override void HandleButtonInput ()
	{
	}
	
	public override void HandleButtonPresses ()
	{
		// Presses reach the base only after counting and the button slide have finished, so a
		// button cannot fire while it is still off screen or moving.
		if(countDone && !showButtonsStep)
			base.HandleButtonPresses();
	}

    public override void OnEntered()
    {
        base.OnEntered();

        // Forces transPos to 1 and applies the final entry positions, so every element rests
        // exactly on its target whatever the last entry frame left.
        transPos = 1f;
        this.title.y = Tween.easeInOutBack(title.origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.2f), title.origPos.z).y, Mathf.Min(transPos, 1f));

        this.pickups.y = Tween.easeInOutBack(pickups.origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.15f + spacerY), pickups.origPos.z).y, Mathf.Min(transPos, 1f));
        this.secrets.y = Tween.easeInOutBack(secrets.origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.15f + spacerY), secrets.origPos.z).y, Mathf.Min(transPos, 1f));
        this.time.y = Tween.easeInOutBack(time.origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.15f + spacerY), time.origPos.z).y, Mathf.Min(transPos, 1f));
        this.fastTime.y = Tween.easeInOutBack(fastTime.origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.21f + spacerY), time.origPos.z).y, Mathf.Min(transPos, 1f));
        for (int i = 0; i < 3; i++)
        {
            this.stars[i].y = Tween.easeInOutBack(stars[i].origPos.y, GetWorldPointFromScreen(new Vector2(0f, 0.4f), stars[i].origPos.z).y, Mathf.Min(transPos, 1f));
        }
    }
       
    protected override void ExitScreen()
    {
		base.ExitScreen();
        
		// The hints popup is checked first and receives GotoMenu or NextLevel to run when it
		// closes. Otherwise the first flag that is set decides. Upsell and outro set the menu
		// state first, then leave via GotoMenu or the outro transition.
		if((menuOnExit || continueOnExit) && drawHintsPopupOnExit)
			DrawHintsOffScreen.Create(menuOnExit ?
                new DrawHintsOffScreen.DoOnExit(GameHandler.instance.GotoMenu) : new DrawHintsOffScreen.DoOnExit(GameHandler.instance.NextLevel));
        else if (retryOnExit)
			GameHandler.instance.RetryLevel();
		else if (menuOnExit)
			GameHandler.instance.GotoMenu();
		else if (continueOnExit)
			GameHandler.instance.NextLevel();
		else if (upsellOnExit)
		{
			MenuHandler.instance.state = MenuHandler.MenuStates.UPSELL;
			GameHandler.instance.GotoMenu();
		}
        else if (outroOnExit)
        {
            MenuHandler.instance.state = MenuHandler.MenuStates.OUTRO;
            Transition.GetInstance().TransOut("LoadOutro", LoadHandler.instance.gameObject);
        }
    }

    public override void GoBack()
    {
        base.GoBack();
    }
    
    public static EndlevelScreen Create()
    {
		// Attaches the screen to the MenuHandler object with 1.5 s transitions in both directions.
		// Unity calls Start on it later.
		EndlevelScreen screen = MenuHandler.instance.gameObject.AddComponent<EndlevelScreen>();
		screen.transOnTime = 1.5f;
		screen.transOffTime = 1.5f;
		screen.menuName = MenuSound.MenuName.END_LEVEL;
		
		return screen;
	}

    // Functions for button pressing:

    public void RetryLevel()
    {
		retryOnExit = true;
		Exit();
	}
	
	public void Continue()
    {
		// level is the loaded scene index minus 1, matching the saved score. In trial mode level 8
		// leads to the upsell, level LEVELS_IN_GAME leads to the outro, and any other level
		// continues. The hints popup is added at LEVELS_BEFORE_TOGGLE_DRAWHINTS_POPUP when
		// childrensMode is on.
		int level = Application.loadedLevel - 1;
		
		// this will make sure that upsell doesn't come up, even after completing in the trial mode any of the other 8 levels in any order:
		if(SettingsHandler.isTrial && level == 8){
			upsellOnExit = true;
		}
		else if(level == SettingsHandler.LEVELS_IN_GAME)
		{
			outroOnExit = true;
		}
		else
		{
			continueOnExit = true;
			
			if(level == SettingsHandler.LEVELS_BEFORE_TOGGLE_DRAWHINTS_POPUP && SaveHandler.Instance.childrensMode)
				drawHintsPopupOnExit = true;
		}
		
		Exit();
	}
	
	public void GotoMenu()
    {
		int level = Application.loadedLevel - 1;
		
		// Choosing the menu on level LEVELS_IN_GAME goes to the outro instead, so the outro
		// follows that level from either the continue or the menu button.
		if(level == SettingsHandler.LEVELS_IN_GAME)
		{
			menuOnExit = false;
			outroOnExit = true;
		}
		else
		{
			menuOnExit = true;
			
			if(level == SettingsHandler.LEVELS_BEFORE_TOGGLE_DRAWHINTS_POPUP && SaveHandler.Instance.childrensMode)
				drawHintsPopupOnExit = true;
		}
		
		Exit();
	}
}
