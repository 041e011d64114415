/*
 * Shows pages of hints chosen by the current control scheme, laid out in a horizontal row and
 * paged with the L1/R1 buttons or the nextPage/prevPage inputs. Next and Prev only record the old
 * and new page and start a transition. Update then slides every page from its old offset to its
 * new one and swaps the paging buttons. Pages are 0.7 screen widths apart, and the selected page
 * is centred at screen x 0.5. Going back opens the options screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class HintsScreen : MenuScreen
{
    const float l1_r1_y_pos = 0.92f;
    const float l1_pos = 0.12f;
    const float r1_pos = 0.88f;

    Label title;

    /// <summary>
    /// Page objects in prefab order. The list index is the page number that selectedIndex refers
    /// to.
    /// </summary>
    List<GameObject> hints;
    LabelButton L1;
    LabelButton R1;

    /// <summary>
    /// Page currently shown, from 0 to hints.Count - 1. lastSelectedIndex holds the page a
    /// transition starts from.
    /// </summary>
    int selectedIndex = 0;

    // trans time var:
    float transDuration = 1.0f;
    /// <summary>
    /// transTime counts seconds into a page change, and schemeTransPos is transTime divided by
    /// transDuration, set to 1 at the end. inTrans blocks new page changes and page input until
    /// then.
    /// </summary>
    float transTime;
    float schemeTransPos;
    bool inTrans = false;
    int lastSelectedIndex = 0;

    /// <summary>
    /// Depth used both to place the pages and to tween them, so positions match the same
    /// screen-to-world conversion.
    /// </summary>
    float hintDepth = 10;

    public HintsScreen()
    {

    }

    public override void Start()
    {
        base.Start();

        title = Label.CreateLabel(Consts.hints[SettingsHandler.LANGUAGE].ToUpper(), Label.LabelType.CAPTION_LABEL, new Vector2(0.5f, 0.15f), 3f, this);
        // The title starts fully transparent and is faded in during the entry transition.
        title.ChangeAlpha(0f);

        // Defaults to HintsA; MOVE selects HintsB and JOYPAD selects HintsC. The loaded object is
        // read only for its list of page prefabs.
        string selectedHints = "HintsA";
        if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.MOVE)
        {
            selectedHints = "HintsB";
        }
        if (SettingsHandler.controlScheme == SettingsHandler.ControlScheme.JOYPAD)
        {
            selectedHints = "HintsC";
        }
        HintsPrefabs hintsPrefabs = ((GameObject)Instantiate(Resources.Load("Hints/" + selectedHints))).GetComponent<HintsPrefabs>();
        hints = new List<GameObject>();
        for (int i = 0; i < hintsPrefabs.prefabs.Length; i++)
        {
            // Page i starts at screen x 0.5 + 0.7·i (0.5, 1.2, 1.9 and so on), so page 0 is
            // centred. Each page is turned 180° about y, moved with all its children to layer 21,
            // and scaled to 19 on x and y while keeping its z scale.
            GameObject hint = Instantiate(hintsPrefabs.prefabs[i],
                GetWorldPointFromScreen(new Vector2(0.5f + 0.7f * i, 1f), hintDepth), 
                Quaternion.Euler(0f, 180f, 0f)) as GameObject;
            MoveToLayer(hint.transform, 21);
            hint.transform.localScale = new Vector3(19, 19, hint.transform.localScale.z);
            hints.Add(hint);
        }

        // The paging buttons start just off screen at x -0.1 and 1.1 and are slid in to l1_pos and
        // r1_pos by the transitions.
        L1 = LabelButton.CreateButton(string.Empty, LabelButton.ButtonType.L1_BUTTON, new Vector3(-0.1f, l1_r1_y_pos), 1.5f, Prev, 1, "prevPage", this);
        R1 = LabelButton.CreateButton(string.Empty, LabelButton.ButtonType.R1_BUTTON, new Vector3(1.1f, l1_r1_y_pos), 1.5f, Next, 2, "nextPage", this);

        MenuHandler.instance.ShowBackButton();
        MenuHandler.instance.SetBackButtonText(Consts.back[SettingsHandler.LANGUAGE]);
    }

    /// <summary>
    /// Sets the layer on the object and then, recursively, on every descendant.
    /// </summary>
    void MoveToLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        foreach (Transform child in root)
            MoveToLayer(child, layer);
    }

    public override void Update()
    {
        base.Update();

        // handle transitions:
        if (isExiting)
        {
            // The title fades out over the first 0.3 of the exit with alpha (0.3 - transPos)·3,
            // for example 0.45 at transPos 0.15, and then stays at 0.
            if (transPos < 0.3f)
                title.ChangeAlpha((0.3f - transPos) * 3f);
            else
            {
                title.ChangeAlpha(0f);
            }

            // Pages slide from the current layout to x 0.5 + (i - Count - 1)·0.7. With three
            // pages, page 0 ends at -2.3.
            for (int i = 0; i < hints.Count; i++)
            {
                Vector3 globalPos = hints[i].transform.position;
                globalPos.x = Tween.easeInOutBack(GetWorldPointFromScreen(
                    new Vector2(0.5f + (i - selectedIndex) * 0.7f, 0f), hintDepth).x,
                    GetWorldPointFromScreen(
                        new Vector2(0.5f + (i - hints.Count - 1) * 0.7f, 0f), hintDepth).x,
                    transPos);
                hints[i].transform.position = globalPos;
            }

            // L1 is moved only away from page 0 and R1 only away from the last page, matching when
            // each button is shown.
            if (selectedIndex != 0)
                L1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(l1_pos, 0f), L1.origPos.z).x, GetWorldPointFromScreen(new Vector2(-0.1f, 0f), L1.origPos.z).x, Mathf.Min(transPos * 1.5f, 1f));
            if (selectedIndex != hints.Count - 1)
                R1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(r1_pos, 0f), R1.origPos.z).x, GetWorldPointFromScreen(new Vector2(1.1f, 0f), R1.origPos.z).x, Mathf.Min(transPos * 1.5f, 1f));
        }
        if (isEntering)
        {
            // Fade-in alpha is (transPos - 0.6)·4, which reaches full opacity at transPos 0.85.
            if (transPos > 0.6f)
            {
                // The title begins fading in only once transPos is above 0.6.
                title.ChangeAlpha(Mathf.Min((transPos - 0.6f) * 4f, 1f));
            }
            else
            {
                title.ChangeAlpha(0f);
            }

            if (selectedIndex != 0)
                L1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(-0.1f, 0f), L1.origPos.z).x, GetWorldPointFromScreen(new Vector2(l1_pos, 0f), L1.origPos.z).x, Mathf.Min(transPos * 1.5f, 1f));
            if (selectedIndex != hints.Count - 1)
                R1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(1.1f, 0f), R1.origPos.z).x, GetWorldPointFromScreen(new Vector2(r1_pos, 0f), R1.origPos.z).x, Mathf.Min(transPos * 1.5f, 1f));
        }
        if (inTrans)
        {
            transTime += Time.deltaTime;
            // schemeTransPos runs from 0 to 1 over transDuration. The page slide remaps it through
            // TransDelay with 0.25 and 1.5.
            schemeTransPos = transTime / transDuration;
            if (transTime >= transDuration)
            {
                schemeTransPos = 1f;
                inTrans = false;
            }

            for (int i = 0; i < hints.Count; i++)
            {
                Vector3 globalPos = hints[i].transform.position;
                globalPos.x = Tween.easeInOutBack(GetWorldPointFromScreen(
                    new Vector2(0.5f + (i - lastSelectedIndex) * 0.7f, 0f), hintDepth).x,
                     GetWorldPointFromScreen(
                        new Vector2(0.5f + (i - selectedIndex) * 0.7f, 0f), hintDepth).x,
                         TransDelay(schemeTransPos, 0.25f, 1.5f));
                hints[i].transform.position = globalPos;
            }

            // In the first half, buttons that applied to the old page slide out at double speed.
            // In the second half, buttons that apply to the new page slide in using
            // (schemeTransPos - 0.5)·2. For example, going from page 0 to page 1 of three, R1
            // slides out and back while L1 only slides in.
            if (schemeTransPos < 0.5f)
            {
                if (lastSelectedIndex != 0)
                    L1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(l1_pos, 0f), L1.origPos.z).x, GetWorldPointFromScreen(new Vector2(-0.1f, 0f), L1.origPos.z).x, Mathf.Min(schemeTransPos * 2f, 1f));
                if (lastSelectedIndex != hints.Count - 1)
                    R1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(r1_pos, 0f), R1.origPos.z).x, GetWorldPointFromScreen(new Vector2(1.1f, 0f), R1.origPos.z).x, Mathf.Min(schemeTransPos * 2f, 1f));
            }
            else
            {
                if (selectedIndex != 0)
                    L1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(-0.1f, 0f), L1.origPos.z).x, GetWorldPointFromScreen(new Vector2(l1_pos, 0f), L1.origPos.z).x, Mathf.Min((schemeTransPos - 0.5f) * 2f, 1f));
                if (selectedIndex != hints.Count - 1)
                    R1.x = Tween.easeInOutBack(GetWorldPointFromScreen(new Vector2(1.1f, 0f), R1.origPos.z).x, GetWorldPointFromScreen(new Vector2(r1_pos, 0f), R1.origPos.z).x, Mathf.Min((schemeTransPos - 0.5f) * 2f, 1f));
            }
        }
    }

    public override void HandleButtonInput()
    {
        base.HandleButtonInput();

        // Page inputs press the buttons only when no transition is running, so they go through the
        // same Next and Prev callbacks.
        if (!isEntering && !isExiting && !inTrans)
        {
            if (InputHandler.instance.nextPage.onDown) R1.Press();
            if (InputHandler.instance.prevPage.onDown) L1.Press();
        }
    }

    // button press functions
    public void Next()
    {
        // Ignored on the last page or during a transition. Otherwise it starts a page change from
        // the current page.
        if (selectedIndex == hints.Count - 1 || inTrans) return;

        inTrans = true;
        transTime = 0;
        schemeTransPos = 0f;

        lastSelectedIndex = selectedIndex;
        selectedIndex += 1;
    }

    public void Prev()
    {
        // Mirrors Next: ignored on page 0 or during a transition.
        if (selectedIndex == 0 || inTrans) return;

        inTrans = true;
        transTime = 0;
        schemeTransPos = 0f;

        lastSelectedIndex = selectedIndex;
        selectedIndex -= 1;
    }

    public static void Create()
    {
        HintsScreen screen = MenuHandler.instance.gameObject.AddComponent<HintsScreen>();
        // Attaches the screen to the MenuHandler object with a one-second entry transition.
        screen.transOnTime = 1.0f;
        screen.menuName = MenuSound.MenuName.HINTS;
    }

    public override void OnEntered()
    {
        base.OnEntered();
    }

    public override void GoBack()
    {
        base.GoBack();

        // After the base back handling, exits this screen and opens the options screen.
        ExitAndOpenScreen(OptionsScreen.Create);
    }
}
