/*
 * A plain data holder with no behavior: a 心法's id, level, name, tips, type, buff ids, effect
 * object and source NeiGong.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 界面上显示的心法数据(心法提示 NeiGongTipManage 用)
/// </summary>
public class UINeiGongMessage
{
    public GameObject neigongEffectObj;     //心法特效
    public int neigongID;
    public int neigongLevel;
    public string neigongName;
    public string neigongTips;      //'$'分行
    public NeiGongType neigongType;
    public List<int> buffList;
    public NeiGong nGSourceData;
}
