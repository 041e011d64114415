/*
 * Chooses screen resolutions from a fixed list of allowed sizes, applies them through
 * Screen.SetResolution and stores the choice in SaveHandler. Start fills allowedResolutions first
 * and then possibleResolutions, which are the entries of Screen.resolutions that match an allowed
 * width and height. DoFirstTimeResolutionCheck picks from that list, and
 * SetResolutionFromSavedGame reapplies the saved size.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResolutionHandler : MonoBehaviour
{
    private static ResolutionHandler _instance;
    public static ResolutionHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                return null;
            }
            return _instance;
        }
    }
    public List<ResolutionSetting> allowedResolutions = new List<ResolutionSetting>();
    public List<Resolution> possibleResolutions = new List<Resolution>();

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
        // Keeps the whole hierarchy from the root across scene loads.
        DontDestroyOnLoad(this.gameObject.transform.root);
    }

    void Start()
    {
        SetupAllowedResolutions();
        SetupPossibleResolutions();
    }

    void Update()
    {

    }

    public void DoFirstTimeResolutionCheck()
    {
        if (!Application.isEditor)
        {
            Resolution newResolution;
            // Takes the last matching entry of Screen.resolutions; if nothing matched, or Start
            // has not run yet, the current resolution is kept.
            if (possibleResolutions.Count > 0)
            {
                newResolution = possibleResolutions[possibleResolutions.Count - 1];
            }
            else
            {
                newResolution = Screen.currentResolution;
            }

            SaveHandler.Instance.fullscreenMode = true;
            SaveHandler.Instance.resolution = new Vector2(newResolution.width, newResolution.height);

            Screen.SetResolution(newResolution.width, newResolution.height, true);
        }

        // Saves in the editor too, where the resolution is left unchanged.
        SaveHandler.Instance.SaveGame();
    }

    public void SetResolutionFromSavedGame()
    {
        Screen.SetResolution((int)SaveHandler.Instance.resolution.x, (int)SaveHandler.Instance.resolution.y, SaveHandler.Instance.fullscreenMode);
    }

    private bool CheckAllowedResolution(int width, int height)
    {
        foreach (ResolutionSetting rs in allowedResolutions)
        {
            if (rs.width == width && rs.height == height)
            {
                return true;
            }
        }
        return false;
    }


    private void SetupPossibleResolutions()
    {
        foreach (Resolution r in Screen.resolutions)
        {
            if (CheckAllowedResolution(r.width, r.height))
            {
                possibleResolutions.Add(r);
            }
        }
    }

    private void SetupAllowedResolutions()
    {
        allowedResolutions.Add(new ResolutionSetting(1920, 1080));
        allowedResolutions.Add(new ResolutionSetting(1366, 768));
        allowedResolutions.Add(new ResolutionSetting(1600, 900));
        allowedResolutions.Add(new ResolutionSetting(1680, 1050));
        allowedResolutions.Add(new ResolutionSetting(1920, 1200));
        allowedResolutions.Add(new ResolutionSetting(1152, 864));
        allowedResolutions.Add(new ResolutionSetting(1280, 960));

        // Sorts by width alone, so 1920x1080 and 1920x1200 tie and their order is not fixed.
        allowedResolutions.Sort();

        if (Screen.resolutions.Length > 0)
        {
            Resolution r = Screen.resolutions[Screen.resolutions.Length - 1];
            // If the last screen resolution is not on the list, the narrowest entry after sorting,
            // 1152x864, is swapped for it; for example, a last resolution of 2560x1440 replaces
            // 1152x864 and sorts to the end.
            if (!CheckAllowedResolution(r.width, r.height) )
            {
                allowedResolutions.RemoveAt(0);
                allowedResolutions.Add(new ResolutionSetting(r.width, r.height));
                allowedResolutions.Sort();
            }
        }
    }
}

public class ResolutionSetting : System.IComparable<ResolutionSetting>
{
    public int width;
    public int height;

    public ResolutionSetting(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public int CompareTo(ResolutionSetting obj)
    {
        // Compares widths only and ignores height; a null obj throws NullReferenceException.
        return width.CompareTo(obj.width);
    }
}
