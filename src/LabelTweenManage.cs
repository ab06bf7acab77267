/*
 * Queues coloured text messages per target object and plays them one at a time as labels that pop
 * in, rise and fade out. CreateCloneNum appends "msg|color" to the XueTiaoNpc entry for the
 * target's instance id and creates the entry on first use. Update releases at most one queued
 * message per target every 0.5 seconds through PlayTween. PlayTween clones cloneObj, places it at
 * the screen point above the target and starts a scale tween. Finish callbacks chain the scale
 * tween to a 100-unit rise and the rise to a fade, and the clone is then destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabelTweenManage : MonoBehaviour
{
    public GameObject cloneObj;
    
    private Camera mainCamera;
    private Camera guiCamera;
    private List<XueTiaoNpc> xtLst = new List<XueTiaoNpc>();
    
    public void PlayTween(GameObject go, string msg, string colorStr = "ffffff")
    {
        // Both cameras are read on each call, so the projection uses whichever cameras are
        // current.
        guiCamera = FightUIInterface.getTipCamera;
        mainCamera = Main.cameraMgr.GetMainCamera();
        
        GameObject goParent = (GameObject)GameObject.Instantiate(cloneObj);
        goParent.transform.parent = transform;
        goParent.transform.localPosition = Vector3.zero;
        goParent.transform.localEulerAngles = Vector3.zero;
        goParent.transform.localScale = new Vector3(1, 1, 1);

        //设置文字的显示
        UILabel uiLabel = goParent.transform.Find("Label").GetComponent<UILabel>();
        // NGUI colour markup: colorStr "ff00ff" with msg "Hit" gives "[ff00ff]Hit[-]", which
        // colours only this text.
        uiLabel.text = "[" + colorStr + "]" + msg + "[-]";

        Vector3 tarVec;

        {
            tarVec = new Vector3();
            tarVec.x = go.transform.position.x;
    		tarVec.y = go.transform.position.y+2;
    		tarVec.z = go.transform.position.z;
        }


        // Projects a point 2 units above the target through the main camera into viewport space,
        // then back out through the tip camera. The label then sits over the target in the UI
        // camera's space.
        tarVec = mainCamera.WorldToViewportPoint(tarVec);
        tarVec = guiCamera.ViewportToWorldPoint(tarVec);
        goParent.transform.position = tarVec;

        TweenPosition mPos = goParent.GetComponent<TweenPosition>();
        
        // from and to both equal the start point, so the position tween holds still until
        // ScaleTweenFinish sets a real target.
        mPos.from = goParent.transform.localPosition;
        mPos.to = goParent.transform.localPosition;


        TweenScale mScale = goParent.GetComponent<TweenScale>();
        mScale.eventReceiver = gameObject;
        mScale.callWhenFinished = "ScaleTweenFinish";
        // Grows from almost nothing to full size.
        mScale.from = new Vector3(0.0001f, 0.0001f, 0.0001f);
        mScale.to = Vector3.one;
        mScale.Play(true);
        mScale.Reset();
    }

    public void CreateCloneNum(GameObject go, string msg, string colorStr = "ffffff")
    {
        if (go == null) return;
        int goHashID = go.GetInstanceID();
        XueTiaoNpc mNpc = findXueTiaoNpc(goHashID);
        // Update splits on '|' and uses the first two parts, so msg must not contain '|'.
        msg = msg + "|" + colorStr;
        if (mNpc == null)
        {
            mNpc = new XueTiaoNpc();
            mNpc.id = goHashID;
            mNpc.npcObj = go;
            mNpc.msgLst.Add(msg);
            // A curTime of 0 lets the first message play on the next Update.
            mNpc.curTime = 0;
            xtLst.Add(mNpc);
        }
        else
        {
            mNpc.msgLst.Add(msg);
        }
    }

    /// <summary>
    /// Runs when the pop-in finishes and moves the same clone up 100 local units.
    /// </summary>
    private void ScaleTweenFinish(TweenScale scaleTween)
    {
        TweenPosition posTween = scaleTween.GetComponent<TweenPosition>();
        posTween.eventReceiver = gameObject;
        posTween.callWhenFinished = "PositionTweenFinish";
        posTween.from = scaleTween.transform.localPosition;
        posTween.to = new Vector3(scaleTween.transform.localPosition.x,
            scaleTween.transform.localPosition.y + 100,
            scaleTween.transform.localPosition.z);
        posTween.Play(true);
        posTween.Reset();
    }

    private void PositionTweenFinish(TweenPosition tween)
    {
        TweenAlpha alphaTween = tween.GetComponent<TweenAlpha>();
        alphaTween.from = 1;
        alphaTween.to = 0.0001f;
        alphaTween.eventReceiver = gameObject;
        alphaTween.callWhenFinished = "AlphaTweenFinish";
        alphaTween.Play(true);
        alphaTween.Reset();
    }

    /// <summary>
    /// The last link in the chain; it removes the clone.
    /// </summary>
    private void AlphaTweenFinish(TweenAlpha tween)
    {
        Destroy(tween.gameObject);
    }

    /// <summary>
    /// Random.Range(500, 999) gives 500 to 998.
    /// </summary>
    public void Test1()
    {
        CreateCloneNum(Main.actorMgr.GetCurControlActor().GetObject(), "+" +
            UnityEngine.Random.Range(500, 999)
            + Localization.Localize("LabelTweenManage-EXP"), "ff00ff");
    }

    public void Test2()
    {
        CreateCloneNum(Main.actorMgr.GetCurControlActor().GetObject(), Localization.Localize("LabelTweenManage-LevelUpTo") +
            UnityEngine.Random.Range(10, 80)
            + Localization.Localize("LabelTweenManage-Level"), "00ffff");
    }

    void Update()
    {
        foreach (XueTiaoNpc item in xtLst)
        {
            // A destroyed target drops its pending messages, but its entry stays in xtLst.
            if (item.npcObj == null) { item.msgLst.Clear(); continue; }
            item.curTime -= Time.deltaTime;
            if (item.curTime <= 0 && item.msgLst.Count > 0)
            {
                // Sets a 0.5 s gap between labels for one target. curTime keeps falling while
                // idle, so the first message after a pause plays at once.
                item.curTime = 0.5f;
                string[] mStr = item.msgLst[0].Split('|');
                PlayTween(item.npcObj, mStr[0], mStr[1]);
                item.msgLst.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Linear search by instance id; returns null when no entry matches.
    /// </summary>
    private XueTiaoNpc findXueTiaoNpc(int id)
    {
        foreach (XueTiaoNpc item in xtLst)
        {
            if (item.id == id)
            {
                return item;
            }
        }

        return null;
    }
}

/// <summary>
/// One message queue per target. id is the target's instance id, and curTime counts down to the
/// next allowed label.
/// </summary>
public class XueTiaoNpc
{
    public int id = -1;
    public GameObject npcObj;
    public List<string> msgLst = new List<string>();
    public float curTime;
}
