/*
 * Keeps the tutorial archive: a Hashtable of prompt keys already shown, plus first-time flags. New
 * games call InitXinShouData and loads call SetPassingXinShouData; both end with the archive set
 * and the static flag in XinShouPromptWindow matching it. ShowPromptWindow opens the prompt for a
 * key only the first time, records the key, and clears the matching first-time flag for levelUp
 * and learnZhaoShi.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 新手引导: 每个引导项 (roleMove, levelUp, learnZhaoShi ...) 只提示一次, 已提示的项随存档保存.
/// </summary>
public class XinShouManager
{
    private XinShouArchive xinShouData;
    private XinShouPromptWindow promptWnd;  //关闭后 GameObject.Find 找不到, SendMessage 也送不到, 找到一次就留住

    // 新游戏
    public void InitXinShouData()
    {
        XinShouArchive data = new XinShouArchive();
        data.saveShowStage = new Hashtable();
        data.isFirstLevelUp = true;
        data.isFirstLearnZhaoShi = true;
        data.isFirstGetLingWuItem = true;
        data.isFirstGetNewArm = true;
        data.isFirstGetSkillBook = true;
        data.isFirstLearnNeiGong = true;
        data.isFirstNeiGongBook = true;
        SetPassingXinShouData(data);
    }

    public XinShouArchive GetXinShouData()
    {
        return xinShouData;
    }

    // 读档
    public void SetPassingXinShouData(XinShouArchive data)
    {
        // A null archive is replaced by a fresh one; InitXinShouData calls back here with non-null
        // data, so this does not loop.
        if (data == null)
        {
            InitXinShouData();
            return;
        }
        // The key table is created when missing, so Contains below never runs on null.
        if (data.saveShowStage == null)
        {
            data.saveShowStage = new Hashtable();
        }
        xinShouData = data;
        XinShouPromptWindow.isFirstLearnZhaoShi = data.isFirstLearnZhaoShi;
    }

    public void ShowPromptWindow(string key)
    {
        if (xinShouData == null)
        {
            InitXinShouData();
        }
        if (xinShouData.saveShowStage.Contains(key))
        {
            return;
        }
        // The key is recorded before the window opens, so any later call with the same key returns
        // early.
        xinShouData.saveShowStage[key] = true;
        // Only these two keys touch flags; any other key, such as roleMove, is just recorded.
        if (key == "levelUp")
        {
            xinShouData.isFirstLevelUp = false;
        }
        else if (key == "learnZhaoShi")
        {
            xinShouData.isFirstLearnZhaoShi = false;
            XinShouPromptWindow.isFirstLearnZhaoShi = false;
        }
        // 引导窗口按 key 显示提示
        if (promptWnd == null)
        {
            promptWnd = GameObject.Find("XinShouPromptWindow").GetComponent<XinShouPromptWindow>();
        }
        promptWnd.Open(key);
    }
}
