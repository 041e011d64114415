/*
 * Tracks a numeric state with status text, where 0 means idle, and offers file and banner
 * coroutines that each yield once and then end.
 */
using System.Collections;
using UnityEngine;

public class WriteRead : MonoBehaviour
{
    private string _statusText = "Waiting for a command";
    private int _currentState = 0;

    public Texture2D bannerTexture;
    public Texture2D iconTexture;

    public string _filename = null;

    /// <summary>
    /// Rounds up to a multiple of 32: 33 gives 64 and 32 stays 32, while 0 wraps round to 0.
    /// </summary>
    private uint roundLength(uint l)
    {
        return ((l - 1) | 31) + 1;
    }

    private void setStatus(int state, string txt)
    {
        _currentState = state;
        _statusText = txt;
    }

    /// <summary>
    /// Busy whenever the state last set by setStatus is not 0.
    /// </summary>
    public bool IsBusy()
    {
        if (_currentState == 0)
        {
            return false;
        }

        return true;
    }

	public IEnumerator deleteFile(string filename)
	{
		yield return 0;
	}

    public IEnumerator SaveBanner()
    {
        Debug.Log("SaveBanner ");
        yield return 0;

    }


    public IEnumerator saveFile(string filename)
    {
		yield return 0;
    }



    public IEnumerator updateFile(string filename)
    {
        yield return 0;

    }

    public IEnumerator loadFile(string filename)
    {
        yield return 0;
    }
}
