/*
 * Shows a number by flickering random digit sprites and then settling on the real digits. Awake
 * registers every UISprite under GridList as "sp0", "sp1", … in the order found and hides them.
 * Setting SetRandomNumber enables one sprite per character, stores the value and starts MyTween.
 * While isPlaying, RandomSprite gives each enabled sprite a random name "num0" to "num9".
 * EndRandomSprite stops that and writes the stored digits.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyTweenRandomSprite : MonoBehaviour {

    public GameObject GridList;
    public float TweenDuration = 1;
    public TweenScale MyTween;
    Dictionary<string, UISprite> DicSprites = new Dictionary<string, UISprite>();

    private int _SetRandomNumber = 0;

    private bool isPlaying = false;
	private void Awake () {


	    UISprite[] SpriteList = GridList.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < SpriteList.Length; ++i)
        {
            UISprite tartgetObj = SpriteList[i];
            DicSprites.Add("sp" + i, tartgetObj);
        }
        this.HideSprite(0);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    public void RandomSprite()
    {
        if (isPlaying == false)
            return;
        for (int i = 0; i < DicSprites.Count; i++)
        {
            UISprite tempUiSprite = DicSprites["sp" + i];
            if (tempUiSprite.enabled)
            {
                // Random.Range(0, 10) with ints gives 0 to 9.
                tempUiSprite.spriteName = "num" + Random.Range(0, 10);
            }
        }
    }

    public void EndRandomSprite()
    {
        this.isPlaying = false;
        // Negative values leave the random digits showing. A '-' would otherwise give a
        // "num-" sprite name.
        if (this.SetRandomNumber < 0)
            return;
        string numStr = this.SetRandomNumber + "";
        // For 305, sp0 to sp2 are enabled and named num3, num0 and num5.
        this.HideSprite(numStr.Length);
        for (int i = 0; i < DicSprites.Count; i++)
        {
            UISprite tempUiSprite = DicSprites["sp" + i];
            if (tempUiSprite.enabled)
            {
                tempUiSprite.spriteName = "num" + numStr[i];
            }
        }
    }

    public int SetRandomNumber
    {
        get
        {
            return _SetRandomNumber;
        }
        set
        {
            // The length counts a '-' for negatives, so -42 enables three sprites.
            string param = value + "";
            //显示对应的UI
            this.HideSprite(param.Length);

            this._SetRandomNumber = value;
            MyTween.duration = TweenDuration;
            // Lets RandomSprite change names until EndRandomSprite clears this.
            isPlaying = true;
            MyTween.Play(true);
            MyTween.Reset();
        }
    }

    void HideSprite(int index)
    {
        
        // Enables sp0 to sp(index-1) and disables the rest; the keys run from sp0 without gaps
        // because Awake numbers them in order.
        for (int i = 0; i < DicSprites.Count ; i++)
        {
            UISprite tempUiSprite = DicSprites["sp" + i];
            if (i >= index)
            {
                tempUiSprite.enabled = false;
            }
            else
            {
                tempUiSprite.enabled = true;
            }
        }
    }
}
