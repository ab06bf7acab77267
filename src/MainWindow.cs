/*
 * Drives the main in-game HUD. It finds its child panels by name once, then forwards show, hide
 * and refresh calls to them. InitAwake must run before any other method, because every other
 * member reads the panel references it fills in. Display pulls boss status from Main.actorMgr and
 * routes each entry to an enemy panel looked up by index. The item bar, skill, health bar and chat
 * calls pass straight through to the major info panel, and the open and close pairs toggle parts
 * of the window while keeping the window itself active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 游戏主界面
/// </summary>
public class MainWindow : MonoBehaviour {

    /// <summary>
    /// 主信息面板
    /// </summary>
    UIMajorInfo uiMajorInfo;
    /// <summary>
    /// 次要信息面板
    /// </summary>
    UIMinorInfo uiMinorInfo;

    // 指定敌人信息面板父对象的方式，可以将敌人信息面板编为一个角色组，对整组面板的显示和坐标加以控制
    /// <summary>
    /// 敌人面板父对象
    /// </summary>
    Transform enemyPosObj;
    /// <summary>
    /// 所有BOSS级敌人的面板(BOSS数量在这里体现)
    /// </summary>
    Hashtable enemyUIList = new Hashtable();
    /// <summary>
    /// 角色生命图标
    /// </summary>
    GameObject lifeObj;
    /// <summary>
    /// 所有道具UI对象
    /// </summary>
    GameObject itemUIObj;

    static Dictionary<string, int> nameIndexTable;

    public MainWindow()
    {
    }


    /// <summary>
    /// 初始化
    /// </summary>
    public void InitAwake()
    {
        // GetComponentsInChildren includes this object's own Transform and, with no argument,
        // skips inactive children, so the named panels must be active when this runs to be found.
        Transform[] objs = GetComponentsInChildren<Transform>();
        foreach (Transform obj in objs)
        {
            // Matching is by exact object name anywhere in the hierarchy; a renamed node leaves
            // its field unset, and later calls that use it throw.
            switch (obj.name)
            {
                case "MajorInfo":
                    //主信息
                    uiMajorInfo = obj.gameObject.GetComponent<UIMajorInfo>();
                    uiMajorInfo.InitAwake();
                    // Transform.Find here looks only among the direct children of the MajorInfo
                    // node.
                    lifeObj = obj.Find("HeroLifeUIAnchor").gameObject;
                    break;
                case "TeammateTable":
                    //队友信息
                    uiMinorInfo = obj.gameObject.GetComponent<UIMinorInfo>();
                    uiMinorInfo.InitAwake();
                    break;
                case "EnemyGrid":

                    enemyPosObj = obj;
                    for (int i = 0; i < obj.childCount; i++)
                    {
                        Transform child = obj.GetChild(i);
                        // The name after its first nine characters must parse as an integer, which
                        // becomes the panel's key; int.Parse throws otherwise, and Hashtable.Add
                        // throws on a repeated key. Keys must run from 0 to childCount-1 because
                        // SetEnemyUIVisible and Display look panels up by position.
                        int ind = int.Parse(child.name.Substring(9, child.name.Length - 9));
                        UIEnemyInfo eUI = child.GetComponent<UIEnemyInfo>();
                        eUI.InitAwake();
                        enemyUIList.Add(ind, eUI);
                        // Panels start closed and are opened only through SetEnemyUIVisible.
                        eUI.Close();
                    }
                    break;
                case "ItemContainer":
                    itemUIObj = obj.gameObject;
                    break;
            }
        }
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    public void Open()
    {       
        // Relies on InitAwake having already set itemUIObj and uiMajorInfo.
        gameObject.SetActive(true);
        SetDaoJuLanActive(true);
        FlushItemUIList();
    }

    /// <summary>
    /// 设置道具栏渲染状态
    /// </summary>
    public void SetDaoJuLanActive(bool state)
    {
        itemUIObj.SetActive(state);
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 改变内力槽
    /// </summary>
    public void OnChangeNeiLi()
    {
        uiMajorInfo.SkillCanUseCheck();
    }

    /// <summary>
    /// 设置人物血条闪动
    /// </summary>
    public void SetRoleXueTiaoShanDong(bool state)
    {
        uiMajorInfo.SetRoleXueTiaoShanDong(state);
    }


    /// <summary>
    /// 设置显示聊天界面时的状态
    /// </summary>
    /// <param name="state"></param>
    public void SetChatActive(bool state)
    {
        // Passing true for chat hides both info panels while keeping the window itself active, and
        // passing false shows them again.
        uiMinorInfo.gameObject.SetActive(!state);
        uiMajorInfo.SetUIActive(!state);       
        gameObject.SetActive(true);
    }


    /// <summary>
    /// 选择界面的打开方式
    /// </summary>
    public void ChooseOpenWindow() {        
        // Counterpart of ChooseCloseWindow, but the enemy panels stay closed until Display with
        // All opens them for the current bosses.
        SetDaoJuLanActive(true);
        gameObject.SetActive(true);// 主面板
        uiMinorInfo.gameObject.SetActive(true);
        lifeObj.SetActive(true);
        uiMajorInfo.mainBtnObj.SetActive(true);
        enemyPosObj.gameObject.SetActive(true);
    }



    /// <summary>
    /// 设置道具栏状态
    /// </summary>
    public void SetDaoJuLanVisible(bool isShow)
    {
        // Unlike SetDaoJuLanActive, which toggles only the item container, this hides or shows the
        // whole major info panel.
        uiMajorInfo.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 设置道具栏子节点状态
    /// </summary>
    /// <param name="flag"></param>
    public void SetDaoJuChildrenVisible(bool flag)
    {
        uiMajorInfo.SetDaoJuLanVisible(flag);
    }

    /// <summary>
    /// 这个函数用于过场动画以及开场动画的隐藏主UI
    /// </summary>
    public void ChooseCloseWindow() {        
        gameObject.SetActive(true);
        uiMinorInfo.gameObject.SetActive(false);
        // Index 0 closes every enemy panel and leaves the grid position unchanged.
        SetEnemyUIVisible(0);
        lifeObj.SetActive(false);
        uiMajorInfo.mainBtnObj.SetActive(false);
        enemyPosObj.gameObject.SetActive(false);
    }


    /// <summary>
    /// 设置敌人UI的显示状态
    /// </summary>
    /// <param name="index"></param>
    void SetEnemyUIVisible(int index)
    {
        // Only counts 1 and 2 move the grid: one boss centres it at x 0, and two shift it to x
        // -280. Any other count keeps the current x.
        if (index == 1)
        {
            enemyPosObj.localPosition = new Vector3(0, enemyPosObj.localPosition.y, enemyPosObj.localPosition.z);
        }
        else if (index == 2)
        {            
            enemyPosObj.localPosition = new Vector3(-280, enemyPosObj.localPosition.y, enemyPosObj.localPosition.z);
        }

        // Opens the first index panels and closes the rest. For example, index 2 with three panels
        // opens keys 0 and 1 and closes key 2, and an index above the panel count opens them all.
        for (int i = 0; i < enemyUIList.Count; i++)
        {
            UIEnemyInfo eui = (UIEnemyInfo)enemyUIList[i];
            if (i < index)
            {
                eui.Open();
            }
            else
            {
                eui.Close();
            }
        }
    }


    /// <summary>
    /// 刷新数据
    /// ALL 刷新全部信息及敌人UI
    /// SkillCDTime 刷新技能
    /// </summary>
    public void Display(UIUpdateDataType eType, int i_nData)
    {
        // Updates are dropped while the window is hidden; the next All refresh after it reappears
        // redraws everything.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (eType == UIUpdateDataType.All)
        {
            uiMajorInfo.Display();
            uiMinorInfo.Display();

            ArrayList bosslist = Main.actorMgr.GetBossStatus();
            // A null or empty boss list closes all enemy panels and ends the refresh.
            if (bosslist == null || bosslist.Count <= 0)
            {
                SetEnemyUIVisible(0);
                return;
            }
            SetEnemyUIVisible(bosslist.Count);
            for (int i = 0; i < bosslist.Count; i++)
            {
                // Only the first two bosses are drawn. With three bosses, for example,
                // SetEnemyUIVisible(3) opens three panels but this loop fills only keys 0 and 1.
                if (i > 1)
                    break;
                RoleStatus rs = (RoleStatus)bosslist[i];
                UIEnemyInfo eui = (UIEnemyInfo)enemyUIList[i];
                eui.Display(rs);
            }
        }
        else if (eType == UIUpdateDataType.SkillCDTime)
        {
            // For SkillCDTime, i_nData is passed on as the skill mask value; any other type has no
            // effect.
            uiMajorInfo.SetCurrentSkillMask(i_nData);
        }
    }


    /// <summary>
    /// 刷新左下角道具栏
    /// </summary>
    public void FlushDJL(OneItemDragEvent dragObj)
    {
        uiMajorInfo.OnDiscardItem(dragObj);
    }

    /// <summary>
    /// 刷新道具UI列表
    /// </summary>
    public void FlushItemUIList()
    {
        uiMajorInfo.FlushItemUIList();
    }

    public void SetDJLPosition(string windowName)
    {
        uiMajorInfo.SetDaoJuLanPosition(windowName);
    }

    /// <summary>
    /// 检测某个物品的特效
    /// </summary>
    /// <param name="id"></param>
    public void ClearEffect(int id)
    {
        uiMajorInfo.CheckItemEffect(id);
    }
}
