/*
 * Holds one drop's money, items and scene object. PickDropBag destroys the object if one exists,
 * then adds the money and each item through Main.itemMgr.
 */
using System;
using System.Collections;
using UnityEngine;

public class DropBag
{
    public int nMoney;
    public Vector3 v3Pos;
    public GameObject obj;
    public Actor actor;
    public ArrayList arrDropItem = new ArrayList();

    public DropBag()
    {
    }

    public void PickDropBag()
    {
        if (obj != null)
        {
            UnityEngine.Object.Destroy(obj);
        }
        Main.itemMgr.ChangeMoney(nMoney);
        // Each element of arrDropItem must be a DropItemInfo, because foreach casts every element.
        foreach (DropItemInfo item in arrDropItem)
        {
            Main.itemMgr.ObtainItem(item.nItemID, item.nNum);
        }
    }
}
