/*
 * Runs the in-game HUD: a text counter drawn black over a white copy, plus a bulb whose fill is
 * shown by fading three material layers. Start adjusts the layout for 4:3 and 16:10 screens, using
 * the camera scroller. SetLight sets the fill and keeps it in lightInBulp.
 */
using UnityEngine;


public class Hud : MonoBehaviour
{
    public string text = "0 / 0";
    public GUIStyle gs = new GUIStyle();


    public GUIStyle gsBack = new GUIStyle();
    public int depth;

    public Vector2 pos;


    public Texture2D tex;

    public float lightInBulp;
    private float mem1FreeBlock;
    private float mem2FreeBlock;

    public PickupTempHolder pickupHolder;


    // Use this for initialization
    void Start()
    {
        // With fill 0, all three bulb layers start fully transparent.
        SetLight(0);

        if (GameHandler.instance.camScroller.Is4x3())
        {
            transform.localPosition += new Vector3(8, 1, 0);
            transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            // This moves the parent of pickupHolder, not pickupHolder itself, so the holder must
            // have a parent.
            pickupHolder.transform.parent.localPosition = new Vector3(-77.92f, 61.91f, 260);

            // The text row is a fraction of the screen height: 15% on 4:3 and 17.5% otherwise. For
            // example, a 768-pixel screen gives 115.2.
            pos.y = Screen.height*0.15f;
        }
        else if (GameHandler.instance.camScroller.Is16x10())
        {
            transform.localPosition += new Vector3(3, 0, 0);

            pickupHolder.transform.parent.localPosition = new Vector3(-76.9f, 45, 203);


            pos.y = Screen.height*0.175f;
        }
        else
        {
            pos.y = Screen.height*0.175f;
        }
	}


    void OnGUI()
    {
        if (GameHandler.instance == null)
        {
            return;
        }
        if (!GameHandler.instance.inGame)
        {
            return;
        }


        GUI.depth = depth;
        // GUI.skin is shared, so zeroing the cursor flash and the cursor and selection colours
        // affects every later GUI draw, not only this TextField.
        GUI.skin.settings.cursorFlashSpeed = 0f;
        GUI.skin.settings.selectionColor = new Color(0f, 0f, 0f, 0f);
        GUI.skin.settings.cursorColor = new Color(0f, 0f, 0f, 0f);

        gsBack.normal.textColor = Color.white;
        // The white copy sits 4 pixels above the black one to form an outline.
        GUI.TextField(new Rect(pos.x, pos.y - 4, 50, 50), text, gsBack);

        gs.normal.textColor = Color.black;
        GUI.TextField(new Rect(pos.x, pos.y, 50, 50), text, gs);
    }

    /// <summary>
    /// fill runs 0..1 across materials 1-3, a third each. For example, 0.5 gives alpha 1,
    /// (0.5-0.33)*3 = 0.51 and 0. The renderer needs at least four materials.
    /// </summary>
    public void SetLight(float fill)
    {
        lightInBulp = fill;

        // Each band reaches full alpha only at its upper edge. At fill 1 the third material gets
        // (1-0.66)*3 = 1.02.
        if (fill < 0.33f)
        {
            renderer.materials[1].color = new Color(1, 1, 1, fill*3);
            renderer.materials[2].color = new Color(1, 1, 1, 0);
            renderer.materials[3].color = new Color(1, 1, 1, 0);
        }
        else if (fill < 0.66f)
        {
            renderer.materials[1].color = new Color(1, 1, 1, 1);
            renderer.materials[2].color = new Color(1, 1, 1, (fill - 0.33f)*3);
            renderer.materials[3].color = new Color(1, 1, 1, 0);
        }
        else
        {
            renderer.materials[1].color = new Color(1, 1, 1, 1);
            renderer.materials[2].color = new Color(1, 1, 1, 1);
            renderer.materials[3].color = new Color(1, 1, 1, (fill - 0.66f)*3);
        }
    }
}
