/*
 * Runs the credits roll. Start loads the credits prefab just past the bottom edge of the screen.
 * Once entry is over, Update moves it up by a fixed amount per frame, faster while select is held.
 * When the distance moved exceeds the credits' height plus twice the world y of the screen's
 * corner point, the screen exits to the options screen, and ExitScreen destroys the prefab.
 */
using UnityEngine;

public class CreditsScreen : MenuScreen {
	private GameObject credits;
	private CreditsHandler creditsHandler;

	private float pos = 0f;
	private float speed = 0.5f;

    // Use this for initialization
    public override void Start () {
        base.Start();

        credits = (GameObject) Instantiate(Resources.Load("credits/Credits"));
        credits.transform.position = GetWorldPointFromScreen(new Vector2(0.5f, 1.01f), 1f);
        creditsHandler = credits.GetComponent<CreditsHandler>();

        MenuHandler.instance.ShowBackButton();
        MenuHandler.instance.SetBackButtonText(Consts.back[SettingsHandler.LANGUAGE]);
    }
	
	// Update is called once per frame
    public override void Update () {
        base.Update();
	
		if(isExiting)
		{
			if(transPos < 0.3f)
			{
				// Text and titles fade during the first 0.3 of the exit, for example to alpha 0.6
				// at 0.1.
				creditsHandler.text.color = new Color(1,1,1, (0.3f - transPos) * 3f);
				creditsHandler.titles.color = new Color(1,1,1, (0.3f - transPos) * 3f);
			}
		}

		if(!isEntering && !isExiting)
		{
			if(InputHandler.instance.menuSelect.isDown)
			{
				// Holding select scrolls six times faster, 3 instead of 0.5 world units per frame.
				speed = 3f;
			}
			else
			{
				speed = 0.5f;
			}

			// Speed is applied per frame, not per second, so the scroll rate follows the frame
			// rate.
			pos += speed;
			credits.transform.position += Vector3.up * speed;

            if(pos >= creditsHandler.height + GetWorldPointFromScreen(new Vector2(0, 0), 1).y*2)
			{
                Debug.Log("Credits done pos " + pos + "> " + creditsHandler.height + " " + GetWorldPointFromScreen(new Vector2(0, 0), 1).y);
				ExitAndOpenScreen(OptionsScreen.Create);
			}
		}
	}

	public override void OnEntered ()
	{
		base.OnEntered();

	}


	protected override void ExitScreen()
	{
		base.ExitScreen();

		GameObject.Destroy(credits.gameObject);
	}

	public new static void Create()
	{
		CreditsScreen cs = MenuHandler.instance.gameObject.AddComponent<CreditsScreen>();
		cs.transOnTime = 1f;
		cs.menuName = MenuSound.MenuName.CREDITS;
	}

	public override void GoBack()
    {
        base.GoBack();

        ExitAndOpenScreen(OptionsScreen.Create);
    }
}
