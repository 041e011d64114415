using UnityEngine;


public class SlideShowScript : MonoBehaviour
{
    public float timeForEachFrame;
    public float fadeDuration;

    private Component[] slideHolderArr;
    private float slideStartTime = 0;
    private int counter = 0;

    private Component fadeUpObj;
    private Component fadeDownObj;
    private float alphaValue;


    // Use this for initialization
    private void Start()
    {
        Component[] tempArr = gameObject.GetComponentsInChildren(typeof (Slide));
        slideHolderArr = new Slide[tempArr.Length];

        Debug.Log("slideHolderArr.Length = " + slideHolderArr.Length);

        for (int i = 0; i < tempArr.Length; i++)
        {
            slideHolderArr[i] = (Slide) tempArr[i];

            if (i != 0)
            {
                slideHolderArr[i].renderer.material.color = new Color(slideHolderArr[i].renderer.material.color.r,
                                                                      slideHolderArr[i].renderer.material.color.g,
                                                                      slideHolderArr[i].renderer.material.color.b, 0);
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (Time.realtimeSinceStartup > slideStartTime + timeForEachFrame)
        {
            slideStartTime = Time.realtimeSinceStartup;

            slideHolderArr[counter].renderer.material.color = new Color(slideHolderArr[counter].renderer.material.color.r,
                                                                        slideHolderArr[counter].renderer.material.color.g,
                                                                        slideHolderArr[counter].renderer.material.color.b, 0);

            fadeDownObj = slideHolderArr[counter];
            Debug.Log(" fadeDown counter = " + counter);
            counter++;

            if (counter > slideHolderArr.Length - 1)
            {
                counter = 0;
            }

            fadeUpObj = slideHolderArr[counter];
            Debug.Log(" fadeUp counter = " + counter);
        }

        if (fadeDownObj != null)
        {
            fadeDown();
        }

        if (fadeUpObj != null)
        {
            fadeUp();
        }
    }


    private void fadeDown()
    {
        if (fadeDownObj.renderer.material.color.a < 1)
        {
            alphaValue = 1 - ((Time.realtimeSinceStartup - slideStartTime)/fadeDuration);

            fadeDownObj.renderer.material.color = new Color(fadeDownObj.renderer.material.color.r,
                                                            fadeDownObj.renderer.material.color.g,
                                                            fadeDownObj.renderer.material.color.b, alphaValue);
        }
        else
        {
            fadeDownObj = null;
        }
    }

    private void fadeUp()
    {
        if (fadeUpObj.renderer.material.color.a < 1)
        {
            alphaValue = ((Time.realtimeSinceStartup - slideStartTime)/fadeDuration);

            fadeUpObj.renderer.material.color = new Color(fadeUpObj.renderer.material.color.r,
                                                          fadeUpObj.renderer.material.color.g,
                                                          fadeUpObj.renderer.material.color.b, alphaValue);
        }
        else
        {
            fadeUpObj = null;
        }
    }

    public void BuyPP()
    {
#if UNITY_WEBPLAYER
        Application.ExternalEval("window.open('http://www.shop.example/shop/');");
#endif
    }

    public void BuyD2D()
    {
#if UNITY_WEBPLAYER
        Application.ExternalEval("window.open('http://www.direct2drive.com');");
#endif
    }

    public void Restart()
    {
        Application.LoadLevel(0);
    }
}
