/*
 * Shows a floating number or a "miss" sprite above a world object, lifts it upward, then fades it
 * out and destroys it. Awake makes the two tweens call PosEnterFrame and EnterFrame on this object
 * each frame. It also collects the child digit sprites named OneNum0, OneNum1, … into DicSp under
 * the keys "sp0", "sp1", …. SetCurrentPosition must come next: it spawns a NumSphere prefab under
 * the target, moves this object to that point, picks a sprite for each character and starts the
 * rise. EffectFinish then starts the fade, and AlphaEffectEnd destroys the prefab and this object;
 * both do nothing until PlayTween has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateNumberScript : MonoBehaviour
{
    public float TweenDuration = 1;
    public Vector3 GameObjPos;
    public TweenPosition MyPosTween;
    public TweenAlpha MyAlphaTween;
    /// <summary>
    /// Set by PlayTween. It gates EffectFinish and AlphaEffectEnd, so neither acts before a value
    /// has been shown.
    /// </summary>
    private bool isEffectEnd = false;
    private bool isPlayAlpha = false;

    Dictionary<string, UISprite> DicSp = new Dictionary<string, UISprite>();
    private Camera worldCamera;
    private Camera guiCamera;
    /// <summary>
    /// Entries 0 to 9 are indexed directly by a parsed digit; the last entry is used for the
    /// leading sign sprite when the string starts with '+'.
    /// </summary>
    string[] SpAddImgList = new string[] { "zd_69", "zd_70", "zd_71", "zd_72", "zd_73", "zd_74", "zd_75", "zd_76", "zd_77", "zd_78", "zd_89" };
    /// <summary>
    /// Parallel to SpAddImgList, used when the string starts with '-'.
    /// </summary>
    string[] SpCutImgList = new string[] { "zd_79", "zd_80", "zd_81", "zd_82", "zd_83", "zd_84", "zd_85", "zd_86", "zd_87", "zd_88", "zd_90" };
    private int ShowCurrentNum = 0;
    private GameObject myGame;
    private bool isShowMiss = false;
    void Awake()
    {
        this.MyAlphaTween.EnterFrameObject = this.gameObject;
        this.MyAlphaTween.EnterFrameFunction = "EnterFrame";

        this.MyPosTween.EnterFrameObject = this.gameObject;
        this.MyPosTween.EnterFrameFun = "PosEnterFrame";

        UISprite[] GridItemObjs = this.gameObject.GetComponentsInChildren<UISprite>();
        // Only the names OneNum0 up to OneNum(n-1) are matched, where n is the sprite count. With
        // 4 sprites, a child named OneNum7 is never added, and a sprite with no matching name is
        // skipped.
        int index = GridItemObjs.Length;
        for (int i = 0; i < GridItemObjs.Length; ++i)
        {
            UISprite tartgetObj = GridItemObjs[i];
            for (int j = 0; j < index; j++)
            {
                if (tartgetObj.gameObject.name == "OneNum" + j)
                {
                    DicSp["sp" + j] = tartgetObj;
                    break;
                }
            }
        }
        // All digit sprites start hidden until SetCurrentPosition picks how many to show.
        ShowHideSprite(0);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Called each frame by MyPosTween. It turns this object so its forward axis points away from
    /// worldCamera.
    /// </summary>
    void PosEnterFrame()
    {
        if (worldCamera != null)
        {
            Vector3 dirVec = gameObject.transform.position - worldCamera.transform.position;
            Quaternion q = Quaternion.LookRotation(dirVec);
            gameObject.transform.rotation = q;

        }

    }

    void EnterFrame()
    {
        if (isPlayAlpha)
        {
            // Copies the first found sprite's alpha to every child sprite, so all digits fade
            // together once isPlayAlpha is set.
            UISprite[] GridItemObjs = this.gameObject.GetComponentsInChildren<UISprite>();
            foreach (UISprite tempSp in GridItemObjs)
            {
                tempSp.alpha = GridItemObjs[0].alpha;
            }
        }
        if (worldCamera != null)
        {
            // Sets this object's rotation equal to the camera's rotation.
            gameObject.transform.eulerAngles = worldCamera.transform.eulerAngles;
        }
    }

    /// <summary>
    /// When miss is false, ShowNum must be '+' or '-' followed only by digits. For "-125", sp0 gets
    /// the sign sprite SpCutImgList[10], sp1 to sp3 get SpCutImgList[1], [2] and [5], and four
    /// sprites are shown.
    /// </summary>
    public void SetCurrentPosition(GameObject gameObj, float movePos, string ShowNum, bool miss)
    {
        worldCamera = GameObject.Find("NearCamera").camera;
        myGame = (GameObject)(Object.Instantiate(Resources.Load("UIResource/Prefabs/FightUIPrefab/NumSphere")));
        myGame.transform.parent = gameObj.transform;
        myGame.layer = gameObj.layer;
        myGame.transform.position = gameObj.transform.position + new Vector3(0, 2, 0);
        Vector3 dirVec = worldCamera.transform.position - myGame.transform.position;
        // Zeroing y turns the spawned object only around the vertical axis, so it stays upright.
        dirVec.y = 0;
        myGame.transform.rotation = Quaternion.LookRotation(dirVec);
        if (!miss)
        {
            // Moves the anchor 0.4 units along the spawned object's local +x axis; a miss stays
            // centred.
            myGame.transform.position -= myGame.transform.rotation * new Vector3(-0.4f, 0, 0);
        }
        // guiCamera is the same camera, so the viewport round trip below gives back the same world
        // point.
        guiCamera = worldCamera;
        Vector3 tarVec = worldCamera.WorldToViewportPoint(myGame.transform.position);
        tarVec = guiCamera.ViewportToWorldPoint(tarVec);
        gameObject.transform.position = tarVec;
        Vector3 dirVe = gameObject.transform.position - worldCamera.transform.position;
        Quaternion q = Quaternion.LookRotation(dirVe);
        gameObject.transform.rotation = q;
        // The local position after placement is where PlayTween starts the rise.
        GameObjPos = gameObject.transform.localPosition;
        this.isShowMiss = miss;
        if (miss)
        {
            this.ShowHideSprite(1);
            // A miss shows only sp0, with the sprite name "miss".
            DicSp["sp" + 0].spriteName = "miss";
        }
        else
        {
            ShowCurrentNum = ShowNum.Length;
            int len = 0;
            // If the first character is neither '+' nor '-', the sprites keep their old names but
            // are still enabled by ShowHideSprite.
            if (ShowNum[0].ToString() == "-")
            {
                len = SpCutImgList.Length - 1;
                DicSp["sp" + 0].spriteName = SpCutImgList[len];
            }
            else if (ShowNum[0].ToString() == "+")
            {
                len = SpAddImgList.Length - 1;
                DicSp["sp" + 0].spriteName = SpAddImgList[len];
            }
            for (int i = 0; i < ShowNum.Length - 1; i++)
            {
                string GetCurrentNumber = ShowNum[i + 1].ToString();
                // int.Parse throws on any non-digit character after the sign.
                int value = int.Parse(GetCurrentNumber);

                if (ShowNum[0].ToString() == "-")
                {
                    DicSp["sp" + (i + 1)].spriteName = SpCutImgList[value];
                }
                else if (ShowNum[0].ToString() == "+")
                {
                    DicSp["sp" + (i + 1)].spriteName = SpAddImgList[value];
                }

            }
            // The length includes the sign, so the sign sprite and one sprite per digit are
            // enabled.
            this.ShowHideSprite(ShowCurrentNum);
        }

        this.PlayTween(movePos);
    }


    /// <summary>
    /// Enables sp0 to sp(index-1) and disables the rest. The keys must run from sp0 without gaps,
    /// or the lookup throws KeyNotFoundException.
    /// </summary>
    void ShowHideSprite(int index)
    {
        for (int i = 0; i < DicSp.Count; i++)
        {
            if (i >= index)
            {
                DicSp["sp" + i].enabled = false;
            }
            else
            {
                DicSp["sp" + i].enabled = true;
            }
        }
    }

    void PlayTween(float space)
    {
        this.isEffectEnd = true;
        this.MyPosTween.duration = TweenDuration;
        // A miss gets a wider x scale, 10 against 4.
        gameObject.transform.localScale = this.isShowMiss ? new Vector3(10, 4, 1) : new Vector3(4, 4, 1);
        this.MyPosTween.from = new Vector3() { x = GameObjPos.x, y = GameObjPos.y, z = GameObjPos.z };
        // Rises by space local units over TweenDuration.
        this.MyPosTween.to = new Vector3() { x = GameObjPos.x, y = GameObjPos.y + space, z = GameObjPos.z };
        this.MyPosTween.Play(true);
        this.MyPosTween.Reset();
    }

    /// <summary>
    /// Fades from 1 to 0 and sets isPlayAlpha, so EnterFrame starts copying the alpha to every
    /// digit.
    /// </summary>
    public void EffectFinish()
    {
        if (!isEffectEnd)
            return;
        this.MyAlphaTween.duration = TweenDuration;
        this.MyAlphaTween.from = 1;
        this.MyAlphaTween.to = 0;
        this.MyAlphaTween.Play(true);
        this.MyAlphaTween.Reset();
        isPlayAlpha = true;
    }

    /// <summary>
    /// Destroys the spawned NumSphere and this object, but only after PlayTween has set
    /// isEffectEnd.
    /// </summary>
    public void AlphaEffectEnd()
    {
        if (!isEffectEnd)
            return;
        Destroy(myGame);
        Destroy(gameObject);
    }
}
