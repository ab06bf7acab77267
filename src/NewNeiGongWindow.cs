/*
 * Shows the selected hero's learned neigong in a fixed set of prefab rows and lets a click make
 * one of them the hero's current neigong. IninAwake must run first: it caches the labels, keys
 * each row by the number in its name, hooks clicks and then hides the window. Open shows the
 * window and calls Display, which fetches the data again for UIRoleHeadList.currHeroID on every
 * call. A row's number is also its index into ngDataList, so a click on row n picks entry n.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 心法窗口(属性窗口内): 列出当前人物学会的内功, 点击一行换成当前心法.
/// </summary>
public class NewNeiGongWindow : MonoBehaviour
{
    private Hashtable ngUIList = new Hashtable();   //内功行
    private ArrayList ngDataList;                   //当前人物的内功
    private UILabel curNameLa;      //当前心法名
    private UILabel curTipsLa;      //当前心法说明

    public void IninAwake()
    {
        curNameLa = transform.Find("CurNeiGongName").GetComponent<UILabel>();
        curTipsLa = transform.Find("CurNeiGongTips").GetComponent<UILabel>();
        Transform grid = transform.Find("NeiGongGrid");
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform child = grid.GetChild(i);
            // 行名为 "NeiGongItem" 加序号
            int index = int.Parse(child.name.Substring(11, child.name.Length - 11));
            ngUIList.Add(index, child.Find("NameLabel").GetComponent<UILabel>());
            UIEventListener.Get(child.gameObject).onClick += OnClickNeiGong;
        }
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        Display();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void Display()
    {
        ngDataList = Main.actorMgr.GetNeiGong(UIRoleHeadList.currHeroID);
        NeiGong curNG = Main.actorMgr.GetCurNeiGong(UIRoleHeadList.currHeroID);
        curNameLa.text = curNG == null ? string.Empty : curNG.neiGongInfo.szName;
        curTipsLa.text = curNG == null ? string.Empty : curNG.neiGongInfo.szTips.Replace("$", "\n");
        // Rows are looked up by keys 0 to Count-1, so row numbers must start at 0 with no gaps.
        // Rows past the end of the hero's list are hidden. The current entry is wrapped as
        // "[00ffff]name lv3[-]".
        for (int i = 0; i < ngUIList.Count; i++)
        {
            UILabel la = (UILabel)ngUIList[i];
            bool isHave = ngDataList != null && i < ngDataList.Count;
            la.transform.parent.gameObject.SetActive(isHave);
            if (isHave)
            {
                NeiGong ng = (NeiGong)ngDataList[i];
                la.text = (ng == curNG ? "[00ffff]" : string.Empty) + ng.neiGongInfo.szName + " lv" + ng.nLevel + (ng == curNG ? "[-]" : string.Empty);
            }
        }
    }

    private void OnClickNeiGong(GameObject go)
    {
        int index = int.Parse(go.name.Substring(11, go.name.Length - 11));
        NeiGong ng = (NeiGong)ngDataList[index];
        // Only a successful switch refreshes the fight UI's neigong text and neili and redraws the
        // rows. A refused switch leaves everything as it was.
        if (Main.actorMgr.SetCurNeiGong(UIRoleHeadList.currHeroID, ng.neiGongInfo.nID))
        {
            FightUIInterface.FlushAttNeiGongMsg();
            FightUIInterface.OnChangeRoleNeiLi();
            Display();
        }
    }
}
