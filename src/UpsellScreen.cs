/*
 * Menu screen that offers the full game. Start creates the hidden title and bullet labels and the
 * buy button, and records the start positions of the scene objects logo, planets and upsell.
 * Update, driven by the base screen's isEntering, isExiting and transPos, fades the labels in and
 * out and eases those objects and the button between their start points and points from
 * GetWorldPointFromScreen. Buy calls SettingsHandler.BuyGame and leaves for the press-start
 * screen, while GoBack leaves for the main menu.
 */
using UnityEngine;
using System;

public class UpsellScreen : MenuScreen
{
	
	private Label title;
	private Label bullets;
	private LabelButton buyBtn;
	private Vector3 upsellStartPos;
	private Vector3 logoStartPos;
	private Vector3 planetsBtnPos;
	private GameObject logo;
	private GameObject planets;
	private GameObject upsell;
	
	private const float buttonPos = 0.5f;
	
	public override void Start(){
		base.Start();
		CursorHandler.ShowCursor();
		// Both labels start at alpha 0 and only become visible through Update while entering.
		title = Label.CreateLabel(" "+Consts.upsellScreenHeader[SettingsHandler.LANGUAGE],Label.LabelType.CAPTION_LEFT, new Vector2(0.27f, 0.35f), 2.5f, this);
		title.ChangeAlpha(0);
		bullets = Label.CreateLabel(" "+Consts.upsellScreenBullets[SettingsHandler.LANGUAGE],Label.LabelType.CAPTION_LEFT, new Vector2(0.27f, 0.55f), 2f, this);
		bullets.ChangeAlpha(0);
		buyBtn = LabelButton.CreateButton(Consts.upsellScreenUnlockFull[SettingsHandler.LANGUAGE],LabelButton.ButtonType.NORMAL_BUTTON, new Vector2(-0.5f, 0.85f), 2.5f, new Action(Buy), 0, string.Empty, this);

		logo = GameObject.Find("logo");
		planets = GameObject.Find("planets");
		upsell = GameObject.Find("upsell");
		logoStartPos = logo.transform.position;
		planetsBtnPos = planets.transform.position;
		upsellStartPos = upsell.transform.position;
	}
	
	public override void Update(){
        base.Update();
        if (isExiting)
        {
            // Fades out over the first 0.3 of the exit: alpha is 0.9 at transPos 0, 0.45 at 0.15
            // and 0 from 0.3 on.
            if (transPos < 0.3f)
            {
                title.ChangeAlpha((0.3f - transPos) * 3);
                bullets.ChangeAlpha((0.3f - transPos) * 3);
            }
            else
            {
                title.ChangeAlpha(0);
                bullets.ChangeAlpha(0);
            }
            // The endpoints are swapped relative to the entering branch, so the button retraces
            // its path; scaling by 1.25 finishes the move at transPos 0.8.
            buyBtn.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0.5f, 0), buyBtn.origPos.z,true).x,buyBtn.origPos.x, Mathf.Min(transPos * 1.25f,1));
            upsell.transform.position = new Vector3(upsellStartPos.x,Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(0, 0.5f), upsellStartPos.z).y,upsellStartPos.y, Mathf.Min(transPos*1.5f,1)),upsellStartPos.z);
        }
        if (isEntering)
        {
            // The labels stay hidden until transPos passes 0.7, appear at alpha 0.4 and reach 1 at
            // 0.85.
            if (transPos > 0.7f)
            {
                title.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 4f, 1));
                bullets.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 4f, 1));
            }
            else
            {
                title.ChangeAlpha(0);
                bullets.ChangeAlpha(0);
            }
            // Scale factors 1.5 and 2 make the upsell and logo finish at transPos about 0.67 and
            // the planets at 0.5.
            logo.transform.position = new Vector3(logoStartPos.x,Tween.easeInOutBack(logoStartPos.y, GetWorldPointFromScreen(new Vector2(0, -0.2f), logoStartPos.z).y, Mathf.Min(transPos*1.5f,1)),logoStartPos.z);
            planets.transform.position = new Vector3(planetsBtnPos.x,Tween.easeInOutBack(planetsBtnPos.y, GetWorldPointFromScreen(new Vector2(0, 2f), planetsBtnPos.z).y, Mathf.Min(transPos*2f,1)),planetsBtnPos.z);
            upsell.transform.position = new Vector3(upsellStartPos.x,Tween.easeInOutBack(upsellStartPos.y, GetWorldPointFromScreen(new Vector2(0.2f, 0.5f), upsellStartPos.z).y, Mathf.Min(transPos*1.5f,1)),upsellStartPos.z);
            buyBtn.x = Tween.easeInOutBack(buyBtn.origPos.x, GetWorldPointFromScreen(new Vector2(0.5f, 0), buyBtn.origPos.z,true).x, Mathf.Min(transPos * 1.25f, 1));
        }
    }
    
	public void Buy(){
		SettingsHandler.BuyGame();
		ExitAndOpenScreen(PressStartScreen.Create);
	}
	
	/// <summary>
	/// Adds the screen to the MenuHandler object with a one-second enter transition.
	/// </summary>
	public static void Create(){
		UpsellScreen upsellScreen = MenuHandler.instance.gameObject.AddComponent<UpsellScreen>();
        upsellScreen.transOnTime = 1f;
		upsellScreen.menuName = MenuSound.MenuName.UPSELL;
    }
	
	public override void GoBack(){
		base.GoBack();
		ExitAndOpenScreen(MainMenuScreen.Create);
    }
}
