/*
 * The stepping-stone puzzle for one level. Init finds the stones by name and remembers each one's
 * base height. On the first entry it deals a random order 1..n to the stones; otherwise it
 * reapplies the loaded data to every stone. Each new stone the player stands on either sinks and
 * lights up as the next in order, or resets the whole run to zero. When the count reaches the
 * number of stones, the level finishes. A story call lowers the door over three seconds, hides it
 * and advances the task node.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 落英阵: 石板(10_DesignLevel/LevelFunc/LuoYingZhen 下的 ShiBan_序号)要按顺序踩下,
/// 踩对的石板下沉并亮起, 踩错全部复位; 全部踩完关卡完成(TaskManager.FinishLevel),
/// 剧情节点 lyz_Men 再打开石门(Men).
/// </summary>
public class luoYingZhen
{
    private LuoYingZhenData data;
    private Hashtable stoneHs = new Hashtable();     // 序号 -> Transform
    private Hashtable stoneBaseY = new Hashtable();  // 序号 -> 原始高度
    private Transform men;
    /// <summary>
    /// The name of the last stone reported; repeated reports for the same stone are ignored until
    /// another stone is touched.
    /// </summary>
    private string lastStone = string.Empty;
    private string doorNodeId = string.Empty;
    private float doorTime = 0;
    /// <summary>
    /// A pressed stone sits this far below its base height.
    /// </summary>
    private float sinkDis = 0.2f;
    private float doorDis = 4f;

    public void Init()
    {
        stoneHs.Clear();
        stoneBaseY.Clear();
        lastStone = string.Empty;
        doorNodeId = string.Empty;
        GameObject root = GameObject.Find("10_DesignLevel/LevelFunc/LuoYingZhen");
        if (root == null)
            return;
        men = root.transform.Find("Men");
        List<int> xuhaoLst = new List<int>();
        foreach (Transform child in root.transform)
        {
            if (!child.name.StartsWith("ShiBan_"))
                continue;
            // Substring(7) drops "ShiBan_", so "ShiBan_4" becomes serial 4.
            int xuhao = GameData.ReadInt(child.name.Substring(7));
            stoneHs[xuhao] = child;
            // Base height is read from the scene on every Init, so SetStone can set pressed and
            // raised heights from it directly.
            stoneBaseY[xuhao] = child.localPosition.y;
            xuhaoLst.Add(xuhao);
        }
        if (data == null)
        {
            // 第一次进入: 随机踩踏顺序
            data = new LuoYingZhenData();
            data.state = LevelState.undone;
            List<int> order = new List<int>();
            for (int i = 1; i <= xuhaoLst.Count; i++)
                order.Insert(Random.Range(0, order.Count + 1), i);
            for (int i = 0; i < xuhaoLst.Count; i++)
            {
                LuoYingZhenOneData one = new LuoYingZhenOneData();
                one.sbXuHao = xuhaoLst[i];
                // Stone i gets step order[i]; xuhaoLst follows the children's order in the scene.
                one.id = order[i];
                data.dataLst.Add(one);
            }
        }
        // Runs for both fresh and loaded data, so loaded pressed stones sink and light again.
        foreach (LuoYingZhenOneData one in data.dataLst)
            SetStone(one);
        // A finished door is hidden on entry.
        if (men != null && data.state == LevelState.finish)
            men.gameObject.SetActive(false);
    }

    public void Update()
    {
        if (doorNodeId == string.Empty || men == null)
            return;
        // 石门下沉
        doorTime -= Time.deltaTime;
        // Sinks at doorDis/3 per second, about 4 units over the 3 seconds.
        men.localPosition -= new Vector3(0, doorDis * Time.deltaTime / 3f, 0);
        if (doorTime <= 0)
        {
            men.gameObject.SetActive(false);
            // The node id is cleared before GoNext, so the sinking stops and GoNext runs only
            // once.
            string nodeid = doorNodeId;
            doorNodeId = string.Empty;
            Main.taskMgr.GoNext(nodeid, string.Empty, false);
        }
    }

    // 主角站在石板上(每个物理帧调用)
    public void SetMoveStone(string stoneName)
    {
        // This is called every physics frame, so lastStone filters out repeats. Stepping back onto
        // a stone right after another stone counts again.
        if (data == null || data.state == LevelState.finish || stoneName == lastStone || !stoneName.StartsWith("ShiBan_"))
            return;
        lastStone = stoneName;
        int xuhao = GameData.ReadInt(stoneName.Substring(7));
        LuoYingZhenOneData one = data.dataLst.Find(d => d.sbXuHao == xuhao);
        // A stone already pressed is ignored, so walking over finished stones does not reset the
        // run.
        if (one == null || one.PosStates == 1)
            return;
        // The right stone has a step id one past the count pressed so far: after 2 stones are
        // pressed, only id 3 advances.
        if (one.id == data.curSBXuHao + 1)
        {
            one.states = 1;
            one.PosStates = 1;
            data.curSBXuHao++;
            SetStone(one);
            // With 4 stones, the fourth correct step makes curSBXuHao 4 and finishes the level.
            if (data.curSBXuHao >= data.dataLst.Count)
            {
                data.state = LevelState.finish;
                Main.taskMgr.FinishLevel();
            }
        }
        else
        {
            // 踩错复位
            data.curSBXuHao = 0;
            // A wrong stone raises and darkens every stone, including the one just stepped on.
            foreach (LuoYingZhenOneData d in data.dataLst)
            {
                d.states = 0;
                d.PosStates = 0;
                SetStone(d);
            }
        }
    }

    private void SetStone(LuoYingZhenOneData one)
    {
        Transform tr = (Transform)stoneHs[one.sbXuHao];
        if (tr == null)
            return;
        Vector3 p = tr.localPosition;
        // Height is the base minus sinkDis times PosStates: a pressed stone (1) sits 0.2 below its
        // base, and a raised one (0) sits at its base.
        p.y = (float)stoneBaseY[one.sbXuHao] - sinkDis * one.PosStates;
        tr.localPosition = p;
        // A "Light" child, if there is one, is lit only while states is 1.
        Transform light = tr.Find("Light");
        if (light != null)
            light.gameObject.SetActive(one.states == 1);
    }

    // 剧情: 打开石门, 石门落下后节点结束
    public void OpenStoneDoor(string nodeId)
    {
        // With no door in the scene, the node advances at once.
        if (men == null)
        {
            Main.taskMgr.GoNext(nodeId, string.Empty, false);
            return;
        }
        doorNodeId = nodeId;
        doorTime = 3f;
        // The camera shake is skipped when there is no shake component.
        if (Main.cameraMgr.shakeCS != null)
            Main.cameraMgr.shakeCS.StartLYZ_DoorShake(false);
    }

    public LuoYingZhenData GetSaveData()
    {
        return data;
    }

    public void SetSaveData(LuoYingZhenData i_data)
    {
        data = i_data;
    }

    public void ClearSave()
    {
        data = null;
    }
}
