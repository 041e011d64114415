/*
 * Shows a bar, parented to the pen camera, that fades in, eases its fill from one fraction to
 * another, holds, then fades out. Fill sets every phase flag at once, but Update runs only the
 * first active flag in the order fade in, fill, stay, fade out, so the phases play one after
 * another. The fades and the fill are counted in frames; the stay is timed in seconds from the
 * Fill call.
 */
using UnityEngine;

public class MonsterHealthBarScript : MonoBehaviour 
{
	/// <summary>
	/// Fade length in frames, so a fade takes 30 frames whatever the frame rate.
	/// </summary>
	private int COUNT_TO = 30;

	private bool fadeIn, fadeOut;
	private int count;

	/// <summary>
	/// Fill length in frames, with the first step taken inside Fill itself.
	/// </summary>
	private int FILL_COUNT_TO = 60;
	private bool filling;
	private int fillCount;
	private float fillChange, fillFrom;

	private Vector3 origPos;

	private float stayStartTime, stayTime;
	private bool stay;

	void Start()
	{
		origPos = transform.GetChild(0).localPosition;

		gameObject.SetActiveRecursively(false);

		Vector3 posTemp = transform.localPosition;
		Vector3 scaleTemp = transform.localScale;
			
		// Local position and scale are copied before reparenting and written back after, so the
		// bar keeps its authored offset and size relative to the camera, not its world placement.
		transform.parent = GameHandler.instance.penCam.transform;

		transform.localPosition = posTemp;
		transform.localScale	= scaleTemp;

		Hide();
	}

	void Update()
	{
		if (fadeIn)
			FadeInExec();
		else if (filling)
			FillInExec();
		else if (stay)
			StayExec();
		else if (fadeOut)
			FadeOutExec();
	}

	public void SetScale(float percentage)
	{
		// Child 0 is reset to a fixed local x, then moved in world x by 9.6 times the fraction
		// while its x scale and texture x scale take the fraction, so the texture is cropped
		// rather than squashed; at 0.5 it moves 4.8 units and shows half the texture.
		transform.GetChild(0).localPosition = new Vector3(4.8f, 0, 0);
		transform.GetChild(0).position += new Vector3(9.6f * percentage, 0, 0);
		transform.GetChild(0).localScale = new Vector3(percentage, 0.7f, 1);

		transform.GetChild(0).renderer.material.SetTextureScale("_MainTex", new Vector2(percentage, 1));
	}


	private void Stay(float _stayTime)
	{
		Debug.Log("stay");

		stayTime = _stayTime;
		stay = true;
		stayStartTime = Time.time;
	}

	private void StayExec()
	{
		// stayStartTime is set in Fill, so the stay time includes the fade-in and the fill; if
		// they outlast it, the fade-out follows the fill at once.
		if (Time.time > stayStartTime + stayTime)
			stay = false;
	}

	private void FillInExec()
	{
		fillCount++;
		
		// fillChange is the change in value (end minus start), because the tween takes a start and
		// a delta.
		SetScale(Tween.easeInOutRegular(fillCount, fillFrom, fillChange, FILL_COUNT_TO));

		if (fillCount >= FILL_COUNT_TO)
		{
			fillCount = 0;
			filling = false;

			// The fade-out flag set here waits behind the stay flag in Update until the stay has
			// run out.
			FadeOut();
		}
	}

	public void Fill(float _fillFrom, float _fillTo, float _stayTime)
	{
		gameObject.SetActiveRecursively(true);
		SetScale(0);

		fillFrom = _fillFrom;
		fillChange = _fillTo - _fillFrom;
		
		filling = true;
		// This first step leaves fillCount at 1, so after the fade-in the fill runs its remaining
		// 59 steps.
		FillInExec();

		Stay(_stayTime);

		FadeIn();
	}

	private void FadeInExec()
	{
		count++;

		// Alpha eases from 0 to 1 over COUNT_TO frames on this object's renderer and on its first
		// three children, which must all have renderers.
		renderer.material.color = new Color(1, 1, 1, Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		transform.GetChild(2).renderer.material.color = new Color(1, 1, 1, Tween.easeInOutRegular(count, 0, 1, COUNT_TO));

		if (count >= COUNT_TO)
		{
			count = 0;
			fadeIn = false;
		}
	}

	public void FadeIn()
	{
		Debug.Log("Fade in");

		renderer.material.color = new Color(1, 1, 1, 0);
		transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 0);
		transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 0);
		transform.GetChild(2).renderer.material.color = new Color(1, 1, 1, 0);
				
		count = 0;
		fadeIn = true;
	}

	private void FadeOutExec()
	{
		count++;

		renderer.material.color = new Color(1, 1, 1, 1f - Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 1f - Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 1f - Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		transform.GetChild(2).renderer.material.color = new Color(1, 1, 1, 1f - Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		
		if (count >= COUNT_TO)
		{
			count = 0;
			fadeOut = false;
		}
	}

	public void FadeOut()
	{
		Debug.Log("Fade out");

		// The fade starts from full opacity whatever the current alpha is.
		renderer.material.color = new Color(1, 1, 1, 1);
		transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 1);
		transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 1);
		transform.GetChild(2).renderer.material.color = new Color(1, 1, 1, 1);

		count = 0;
		fadeOut = true;
	}

	public void Hide()
	{
		// Only alpha changes; the objects stay active and keep their fill.
		renderer.material.color = new Color(1, 1, 1, 0);
		transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 0);
		transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 0);
		transform.GetChild(2).renderer.material.color = new Color(1, 1, 1, 0);
	}
}
