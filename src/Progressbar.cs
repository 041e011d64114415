/*
 * Animates a bar by counting frames: a fade of this object and its first two children, and a fill
 * that moves and scales child 0. FadeIn fades over 30 frames and then schedules FadeOut through
 * Tools.Invoke after 2 seconds. Fill eases child 0 over 60 frames. Update steps whichever flags
 * are set, so a fade and a fill can run together.
 */
using UnityEngine; 

public class Progressbar : MonoBehaviour
{
	bool fadeIn;
	bool fadeOut;
	bool filling;
	
	int count;
	int fillCount;
	
	float fillTo;
	float fillFrom;
	
	Vector3 origPos;
	
	int COUNT_TO = 30;
	int FILL_COUNT_TO = 60;
	
	void Start () {
		origPos = transform.GetChild(0).localPosition;
		
		Hide();
	}
	
	void Update () {
		if(fadeIn)
			FadeInExec();
		if(fadeOut)
			FadeOutExec();
		if(filling)
			FillInExec();
	}
	
	public void SetScale(float percentage)
	{
		transform.GetChild(0).localPosition = new Vector3(4.8f, 0, 0);
		// Resets child 0 to local x 4.8, then shifts it 9.6 times percentage along world x while
		// scaling its x to percentage; at 0.5 it moves 4.8 and is half width.
		transform.GetChild(0).position += new Vector3((9.6f * percentage), 0, 0);
		transform.GetChild(0).localScale = new Vector3(percentage, 1, 1);
	}
	
	void FillInExec()
	{
		fillCount++;
		SetScale(Tween.easeInOutRegular(fillCount, fillFrom, fillTo, FILL_COUNT_TO));
		
		if(fillCount >= FILL_COUNT_TO)
		{
			fillCount = 0;
			filling = false;
		}
	}
	public void Fill(float _fillFrom, float _fillTo)
	{
		SetScale(0);
		
		fillFrom = _fillFrom;
		// fillTo holds the change, not the end value: Fill(0.2, 0.7) stores fillFrom 0.2 and
		// fillTo 0.5.
		fillTo = _fillTo - _fillFrom;
		filling = true;
	}
	
	void FadeInExec()
	{
		count++;
		
		renderer.material.color = new Color(1, 1, 1, Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		
		if(count >= COUNT_TO)
		{
			count = 0;
			fadeIn = false;
			Tools.Invoke("FadeOut", 2.0f, this.gameObject);
		}
	}	
	public void FadeIn()
	{
		renderer.material.color = new Color(1, 1, 1, 0);
		transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 0);
		transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 0);
		
		// count is shared with the fade out, and each fade resets it to 0.
		count = 0;
		fadeIn = true;
	}
	
	void FadeOutExec()
	{
		count++;
		
		renderer.material.color = new Color(1, 1, 1, 1 - Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 1 - Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 1 - Tween.easeInOutRegular(count, 0, 1, COUNT_TO));
		
		if(count >= COUNT_TO)
		{
			count = 0;
			fadeOut = false;
		}
	}
	public void FadeOut()
	{
		renderer.material.color = new Color(1, 1, 1, 1);
		transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 1);
		transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 1);
		
		
		count = 0;
		fadeOut = true;
	}
	public void Hide()
	{
		renderer.material.color = new Color(1, 1, 1, 0);
		transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 0);
		transform.GetChild(1).renderer.material.color = new Color(1, 1, 1, 0);

	}
}
