/*
 * The statue puzzle state for one level. Init finds the statues under the level root by name. On
 * the first entry (no data) it gives each statue a random turn of one to three quarters and
 * records it; with loaded data it puts each statue back to its saved position and angles. A click
 * turns one statue 90 degrees across frames in Update, then saves its transform and checks whether
 * every state is back to 0. A story call raises the bridge over three seconds, then advances the
 * task node. InitSaveData must come before Init for a load to be restored.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 五仙池: 点击雕像(10_DesignLevel/LevelFunc/WuXianChi 下的 DiaoXiang_id, 带WXCMouseEvent)
/// 使其转90度, 所有雕像都转回正面(states为0)时关卡完成(TaskManager.FinishLevel),
/// 剧情节点 wxc_Qiao 再升起石桥(ShiQiao).
/// </summary>
public class WuXianChi
{
    private WuXianChiData data;
    /// <summary>
    /// Init fills this from child names; the keys are the ids parsed after the "DiaoXiang_" prefix.
    /// </summary>
    private Hashtable diaoXiangHs = new Hashtable();  // id -> Transform
    private Transform shiQiao;
    private Transform rotating;
    /// <summary>
    /// Degrees still left to turn for the statue in rotating; only one statue turns at a time.
    /// </summary>
    private float rotateLeft = 0;
    private string qiaoNodeId = string.Empty;
    private float qiaoTime = 0;
    /// <summary>
    /// SetShiQiaoSwich drops the bridge this far, and Update raises it back over 3 seconds.
    /// </summary>
    private float qiaoHeight = 3f;
    private float rotateSpeed = 90f;

    public void Init()
    {
        diaoXiangHs.Clear();
        rotating = null;
        rotateLeft = 0;
        qiaoNodeId = string.Empty;
        GameObject root = GameObject.Find("10_DesignLevel/LevelFunc/WuXianChi");
        if (root == null)
            return;
        shiQiao = root.transform.Find("ShiQiao");
        foreach (Transform child in root.transform)
        {
            if (child.name.StartsWith("DiaoXiang_"))
                diaoXiangHs[GameData.ReadInt(child.name.Substring(10))] = child;
        }
        if (data == null)
        {
            // 第一次进入: 雕像随机朝向
            data = new WuXianChiData();
            data.state = LevelState.undone;
            foreach (DictionaryEntry de in diaoXiangHs)
            {
                Transform tr = (Transform)de.Value;
                OneDiaoXiangData one = new OneDiaoXiangData();
                one.id = (int)de.Key;
                // The integer Random.Range excludes its maximum, so states is 1, 2 or 3 and no
                // statue starts solved. The statue is turned 90 degrees times that value.
                one.states = Random.Range(1, 4);
                tr.Rotate(0, 90f * one.states, 0);
                SaveOne(one, tr);
                data.dataLst.Add(one);
            }
        }
        else
        {
            foreach (OneDiaoXiangData one in data.dataLst)
            {
                // A saved id with no matching statue is skipped, since Hashtable gives null for a
                // missing key.
                Transform tr = (Transform)diaoXiangHs[one.id];
                if (tr == null)
                    continue;
                tr.position = new Vector3(one.Xpos, one.Ypos, one.Zpos);
                tr.eulerAngles = new Vector3(one.Xang, one.Yang, one.Zang);
            }
        }
        if (shiQiao != null)
            shiQiao.gameObject.SetActive(data.state == LevelState.finish);
    }

    public void Update()
    {
        if (rotating != null)
        {
            // Turns at 90 degrees per second, capped at what is left, so a quarter turn takes
            // about one second and never overshoots.
            float a = Mathf.Min(rotateLeft, rotateSpeed * Time.deltaTime);
            rotating.Rotate(0, a, 0);
            rotateLeft -= a;
            if (rotateLeft <= 0)
            {
                // The statue's data is found by matching transforms, before rotating is cleared.
                OneDiaoXiangData one = data.dataLst.Find(d => (Transform)diaoXiangHs[d.id] == rotating);
                rotating = null;
                if (one != null)
                    SaveOne(one, (Transform)diaoXiangHs[one.id]);
                CheckFinish();
            }
        }
        if (qiaoNodeId != string.Empty && shiQiao != null)
        {
            // 石桥升起
            qiaoTime -= Time.deltaTime;
            // Rises at qiaoHeight/3 per second, so over the 3 seconds of qiaoTime it climbs about
            // 3 units, back toward where it was lowered from.
            shiQiao.localPosition += new Vector3(0, qiaoHeight * Time.deltaTime / 3f, 0);
            if (qiaoTime <= 0)
            {
                // The node id is cleared before GoNext, so the rise stops and GoNext runs only
                // once.
                string nodeid = qiaoNodeId;
                qiaoNodeId = string.Empty;
                Main.taskMgr.GoNext(nodeid, string.Empty, false);
            }
        }
    }

    // 点击雕像: 转90度
    public void DiaoXiangMove(string name)
    {
        // Ignored before Init has data, after the level is finished, while another statue is
        // turning, or for names that are not statues.
        if (data == null || data.state == LevelState.finish || rotating != null || !name.StartsWith("DiaoXiang_"))
            return;
        int id = GameData.ReadInt(name.Substring(10));
        OneDiaoXiangData one = data.dataLst.Find(d => d.id == id);
        if (one == null)
            return;
        // States cycle 1→2→3→0, and 0 is the solved facing; a statue that started at 3 needs one
        // click.
        one.states = (one.states + 1) % 4;
        rotating = (Transform)diaoXiangHs[id];
        rotateLeft = 90f;
        Shake(false);
    }

    private void CheckFinish()
    {
        // A single statue not at state 0 keeps the level undone.
        foreach (OneDiaoXiangData one in data.dataLst)
        {
            if (one.states != 0)
                return;
        }
        data.state = LevelState.finish;
        Main.taskMgr.FinishLevel();
    }

    // 剧情: 升起石桥, 升完节点结束
    public void SetShiQiaoSwich(string nodeId)
    {
        // With no bridge in the scene, the node advances at once.
        if (shiQiao == null)
        {
            Main.taskMgr.GoNext(nodeId, string.Empty, false);
            return;
        }
        shiQiao.gameObject.SetActive(true);
        // Drops the bridge qiaoHeight below its place; Update raises it back.
        shiQiao.localPosition -= new Vector3(0, qiaoHeight, 0);
        qiaoNodeId = nodeId;
        qiaoTime = 3f;
        Shake(true);
    }

    private void Shake(bool qiao)
    {
        HandleShakeCamera shake = Main.cameraMgr.shakeCS;
        if (shake == null)
            return;
        if (qiao)
            shake.StartWXCQShake();
        else
            shake.StartWXCShake();
    }

    /// <summary>
    /// Saves world position and Euler angles, which Init writes back on a later entry.
    /// </summary>
    private void SaveOne(OneDiaoXiangData one, Transform tr)
    {
        one.Xpos = tr.position.x;
        one.Ypos = tr.position.y;
        one.Zpos = tr.position.z;
        one.Xang = tr.eulerAngles.x;
        one.Yang = tr.eulerAngles.y;
        one.Zang = tr.eulerAngles.z;
    }

    public WuXianChiData GetSaveData()
    {
        return data;
    }

    public void InitSaveData(WuXianChiData i_data)
    {
        data = i_data;
    }

    public void ClearSave()
    {
        data = null;
    }
}
