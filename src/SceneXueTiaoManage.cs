/*
 * Keeps one name and HP bar per role GameObject in xueTiaoList. A bar is created only when its
 * role has to show a name or HP. An existing bar is refreshed through SetSliderValue even when its
 * role no longer needs it. Removing a bar takes it out of the table before its object is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 场景中人物头顶的名字和血条(SceneXueTiaoUI): 每个要显示的人物一个 OneXueTiaoClass, 以人物物体为键.
/// </summary>
public class SceneXueTiaoManage : MonoBehaviour
{
    private Hashtable xueTiaoList = new Hashtable();

    private OneXueTiaoClass GetXueTiao(RoleStatus status, bool isCreate)
    {
        OneXueTiaoClass xueTiao = (OneXueTiaoClass)xueTiaoList[status.obj];
        if (xueTiao == null && isCreate)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("UIResource/Prefabs/FightUIPrefab/XueTiaoObj", typeof(GameObject)));
            // Assigning a parent keeps the world transform, so the local scale and rotation are
            // reset to match this parent.
            obj.transform.parent = transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localEulerAngles = Vector3.zero;
            xueTiao = obj.GetComponent<OneXueTiaoClass>();
            // The component is added when the prefab lacks it.
            if (xueTiao == null)
            {
                xueTiao = obj.AddComponent<OneXueTiaoClass>();
            }
            xueTiao.addXTObj = status.obj;
            xueTiaoList.Add(status.obj, xueTiao);
            xueTiao.AddXueTiaoToScene(status);
        }
        return xueTiao;
    }

    //人物的名字血条显示状态改变
    public void SetXueTiaoObjVisible(RoleStatus status)
    {
        if (status.obj == null)
        {
            return;
        }
        // With neither flag set no bar is created, but an existing bar is still updated so it can
        // reflect the change.
        OneXueTiaoClass xueTiao = GetXueTiao(status, status.bDisplayName || status.bDisplayHP);
        if (xueTiao != null)
        {
            xueTiao.SetSliderValue(status);
        }
    }

    //刷新所有要显示的人物, 已有的血条也刷新 (取消选中或受击 3 秒后隐藏)
    public void SetRoleXueTiaoStatus()
    {
        ArrayList arrDisplay = Main.actorMgr.GetAllDisplayHPNameActors();
        // Existing bars are refreshed with their stored status first, which covers roles that have
        // left the display list. Roles in the list then get a bar created if needed.
        foreach (OneXueTiaoClass xueTiao in xueTiaoList.Values)
        {
            xueTiao.SetSliderValue(xueTiao.roleStatus);
        }
        foreach (RoleStatus status in arrDisplay)
        {
            SetXueTiaoObjVisible(status);
        }
    }

    public void ClearOneXueTiao(GameObject obj)
    {
        if (obj == null || !xueTiaoList.Contains(obj))
        {
            return;
        }
        OneXueTiaoClass xueTiao = (OneXueTiaoClass)xueTiaoList[obj];
        xueTiaoList.Remove(obj);
        xueTiao.ClearXueTiao();
        Destroy(xueTiao.gameObject);
    }

    public void ClearAllXueTiao()
    {
        // Entries are destroyed during the loop, and the table is cleared only after it, because
        // changing a Hashtable while enumerating it throws.
        foreach (DictionaryEntry de in xueTiaoList)
        {
            OneXueTiaoClass xueTiao = (OneXueTiaoClass)de.Value;
            xueTiao.ClearXueTiao();
            Destroy(xueTiao.gameObject);
        }
        xueTiaoList.Clear();
    }
}
