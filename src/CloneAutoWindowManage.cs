/*
 * Loads the AutoWndObj prefab, parents a new copy under this panel with unit scale and zero
 * rotation, and lets its NpcTalkAutoWindowTest show msg over obj for time.
 */
using UnityEngine;

/// <summary>
/// 3D窗口层(3DWindowPanel): 在物体头顶克隆一个气泡显示一句话.
/// </summary>
public class CloneAutoWindowManage : MonoBehaviour
{
    public void MakeAutoWnd(GameObject obj, string msg, float time)
    {
        GameObject wnd = (GameObject)Instantiate(Resources.Load("UIResource/Prefabs/FightUIPrefab/AutoWndObj"));
        wnd.transform.parent = transform;
        wnd.transform.localScale = Vector3.one;
        wnd.transform.eulerAngles = Vector3.zero;
        wnd.GetComponent<NpcTalkAutoWindowTest>().ShowMsg(obj, msg, time);
    }
}
