/*
 * Drives a rolling-digit number display plus two optional companion effects. Awake collects the
 * children named OneNum0 to OneNum9 under GridParent into DicObj as "obj0" to "obj9" and hides
 * them all. SetCurrentNumber shows one child per digit and hands each digit to that child's
 * MyTweenPosition, and also gives the number to MyTweenRandomSprite. SetXueTiaoLong and
 * SetAllObjUseOneXT pass a value to the MyTweenScale effect, each with different flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomTweenManage : MonoBehaviour
{
    public GameObject GridParent;
    public MyTweenScale ScaleEffect;
    public MyTweenRandomSprite RandomSpObj;

    public float EffectDrution = 1;
    Dictionary<string, GameObject> DicObj = new Dictionary<string, GameObject>();
    private float saveOldValue = 0;
    private void Awake()
    {
        if (GridParent == null)
            return;
        Transform[] GridItemObjs = GridParent.GetComponentsInChildren<Transform>();
        foreach (Transform tartgetObj in GridItemObjs)
        {
            for (int i = 0; i < 10; i++)
            {
                if (tartgetObj.name == "OneNum" + i)
                {
                    // Add throws on a duplicate key, so each OneNumN name must appear only once
                    // under GridParent.
                    DicObj.Add("obj" + i, tartgetObj.gameObject);
                    break;
                }
            }
        }

        HideNumObject(0);
    }

    /// <summary>
    /// Children below nStartIndex are activated and the rest deactivated. The keys must run from
    /// obj0 without gaps, or the lookup throws.
    /// </summary>
    private void HideNumObject(int nStartIndex)
    {
        for (int i = 0; i < DicObj.Count; i++)
        {
            GameObject tempObj = DicObj["obj" + i];
            if (i >= nStartIndex)
            {
                tempObj.SetActive(false);
            }
            else
            {
                tempObj.SetActive(true);
            }
        }
    }

    public void ClickChangeValue()
    {
        // Random.Range with ints excludes the upper bound, so the value is 1 to 999998.
        int param = UnityEngine.Random.Range(1, 999999);
        this.SetCurrentNumber(param);
    }

    public void SetXueTiaoLong(float num)
    {
        if (ScaleEffect != null)
        {
            ScaleEffect.TweenDuration = EffectDrution;
            ScaleEffect.isSpUseEffect = true;
            ScaleEffect.isCutSpUseEffect = true;
            ScaleEffect.CurrentUIValue = num;
        }
    }

    /// <summary>
    /// 设置当前数字
    /// </summary>
    /// <param name="num"></param>
    public void SetCurrentNumber(int num)
    {
        string numStr = num + "";

        if (RandomSpObj != null)
        {
            RandomSpObj.TweenDuration = EffectDrution;
            RandomSpObj.SetRandomNumber = num;
        }
        // For 4096, obj0 to obj3 are active; obj0 gets 4, obj1 gets 0, obj2 gets 9 and obj3 gets
        // 6, filling left to right.
        HideNumObject(numStr.Length);
        for (int i = 0; i < DicObj.Count; i++)
        {
            GameObject tempObj = DicObj["obj" + i];
            if (tempObj.activeSelf)
            {
                MyTweenPosition posEffect = tempObj.GetComponent<MyTweenPosition>();
                posEffect.TweenDuration = EffectDrution;
                // The i-th character of numStr goes to the i-th active child.
                posEffect.CurrentNumverValue = GameData.ReadInt((numStr[i]).ToString());
            }
        }
    }

    // 设置X值
    public void SetAllObjUseOneXT(float num)
    {
        if (ScaleEffect != null)
        {
            // The first call, or any value not above the saved one, is stored and applied directly
            // with both effect flags off. A later larger value goes through SetCurrentEffectValue
            // and leaves saveOldValue unchanged. For example, 50 is stored, then 80 goes through
            // SetCurrentEffectValue, then 30 is stored.
            if (saveOldValue != 0 && saveOldValue < num)
            {
                ScaleEffect.SetCurrentEffectValue(num);
            }
            else
            {
                saveOldValue = num;
                ScaleEffect.TweenDuration = EffectDrution;
                ScaleEffect.isCutSpUseEffect = false;
                ScaleEffect.isSpUseEffect = false;
                ScaleEffect.CurrentUIValue = num;
            }
        }
    }
}
