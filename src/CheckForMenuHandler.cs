/*
 * Spawns the StaticAssets resource when no MenuHandler exists, then sets the new handler's state
 * to initState; an existing handler keeps its own state.
 */
using UnityEngine;

public class CheckForMenuHandler : MonoBehaviour
{
    public MenuHandler.MenuStates initState = MenuHandler.MenuStates.MAINMENU;
	
    void Awake()
    {
        MenuHandler menuHandler = (MenuHandler)FindObjectOfType(typeof(MenuHandler));
		
        if (menuHandler == null)
        {
            Instantiate(Resources.Load("StaticAssets"));
			menuHandler = (MenuHandler)FindObjectOfType(typeof(MenuHandler));
			menuHandler.state = initState;
        }
    }

    void Update()
    {
    }
}
