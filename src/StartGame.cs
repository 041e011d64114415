/*
 * Runs the start screen. It spawns the StaticAssets prefab and waits until SaveHandler has loaded.
 * It then moves to the main menu once a timer fires or Space or joystick button 0 is held. Outside
 * the editor it first applies the screen resolution once, and only then starts the timer.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
	public float waitforSeconds = 9.0f;
	public bool animationComplete;
    /// <summary>
    /// Makes the resolution step and the timer start happen only once, on the first frame after
    /// loading.
    /// </summary>
    private bool hasChangedResolution = false;

    void Start()
    {
		GameObject go = (GameObject)Instantiate(Resources.Load("StaticAssets"));
        go.name = "__staticAssets";
		if (Application.isEditor)
		{
			// In the editor the timer starts right away, since the resolution step is skipped
			// there.
			Tools.Invoke("AnimationComplete", waitforSeconds, gameObject);
		}
    }
	
	void Update ()
	{
		if (!Application.isEditor)
		{
			if(SaveHandler.Instance.hasLoaded)
            {
                if(!hasChangedResolution)
                {
                    // A zero resolution means none was loaded, so the first-time check runs
                    // instead of restoring one.
                    if (SaveHandler.Instance.resolution == Vector2.zero)
                    {
                        ResolutionHandler.Instance.DoFirstTimeResolutionCheck();
                    }
                    else
                    {
                        ResolutionHandler.Instance.SetResolutionFromSavedGame();
                    }
                    hasChangedResolution = true;
                    Tools.Invoke("AnimationComplete", waitforSeconds, gameObject);
                }
                else if (animationComplete || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Joystick1Button0))
                {
                    MenuHandler menu = (MenuHandler)FindObjectOfType(typeof(MenuHandler));
                    menu.state = MenuHandler.MenuStates.MAINMENU;
                    LoadHandler.LoadMenu();
                }
				
			}
		}

        else if (SaveHandler.Instance.hasLoaded)
        {
            if (animationComplete|| Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Joystick1Button0))
            {
                MenuHandler menu = (MenuHandler)FindObjectOfType(typeof(MenuHandler));
                menu.state = MenuHandler.MenuStates.MAINMENU;
                LoadHandler.LoadMenu();
            }
        }
	}

	
	public void AnimationComplete()
	{
		animationComplete = true;
	}
}
