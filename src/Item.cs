/*
 * Keeps an inventory entry's identity, count and use cooldown, and converts it to and from
 * OneItemArchive for saving. RealItem entries carry their own name, icon and received flag, while
 * other types take these from the ItemInfo table. In memory the cooldown is an absolute Time.time
 * moment, but it is saved as the seconds still remaining.
 */
using UnityEngine;

public class Item
{
    public string strName = string.Empty;
    public string strIcon = string.Empty;
    public ItemInfo itemInfo;
    public ItemType eType = ItemType.SpecialItem;
    public int nID;
    public bool bHaveReceived = false;
    public int nNum;

    public float fCanUseTime = 0.0f;
    public float fLeftTimeToUse = 0.0f;

    /// <summary>
    /// 构造函数
    /// </summary>
    public Item()
    {
        // A new item is usable at once, because its ready time is the moment it is constructed.
        fCanUseTime = Time.time;
    }

    /// <summary>
    /// 创建存档
    /// </summary>
    /// <param name="i_oneItemArchive">单个物品存档对象</param>
    /// <returns>成功返回true, 否则返回false。</returns>
    public bool CreateArchive(OneItemArchive i_oneItemArchive)
    {
        if (eType == ItemType.RealItem)
        {
            i_oneItemArchive.nID = nID;
            i_oneItemArchive.strName = strName;
            i_oneItemArchive.eType = eType;
            i_oneItemArchive.strIcon = strIcon;
            i_oneItemArchive.bHaveReceived = bHaveReceived;
        }
        else
        {
            if (itemInfo == null)
            {
                return false;
            }
            i_oneItemArchive.nID = itemInfo.nID;
            i_oneItemArchive.strName = itemInfo.szName;
            i_oneItemArchive.eType = itemInfo.eType;
            i_oneItemArchive.strIcon = itemInfo.szIcon;
        }

        i_oneItemArchive.nNum = nNum;
        // Saves the seconds remaining: ready at 130 with Time.time at 100 stores 30, and a
        // cooldown that is already over stores 0.
        i_oneItemArchive.fLeftTimeToUse = fCanUseTime - Time.time;
        if (i_oneItemArchive.fLeftTimeToUse < 0)
        {
            i_oneItemArchive.fLeftTimeToUse = 0;
        }

        return true;
    }

    /// <summary>
    /// 装载存档
    /// </summary>
    /// <param name="i_oneItemArchive">单个物品存档对象</param>
    /// <returns>成功返回true, 否则返回false。</returns>
    public bool LoadArchive(OneItemArchive i_oneItemArchive)
    {
        if (i_oneItemArchive.eType == ItemType.RealItem)
        {
            nID = i_oneItemArchive.nID;
            strName = i_oneItemArchive.strName;
            eType = i_oneItemArchive.eType;
            strIcon = i_oneItemArchive.strIcon;
            bHaveReceived = i_oneItemArchive.bHaveReceived;
        }
        else
        {
            // Entries that are not RealItem are rebuilt from the item table by ID. An ID that is
            // no longer in the table makes the load fail and leaves nNum and the cooldown
            // unchanged.
            itemInfo = Main.dataMgr.itemData.GetItemInfo(i_oneItemArchive.nID);
            if (itemInfo == null)
            {
                return false;
            }

            nID = itemInfo.nID;
            strName = itemInfo.szName;
            eType = itemInfo.eType;
            strIcon = itemInfo.szIcon;
        }

        nNum = i_oneItemArchive.nNum;

        // Turns the saved remaining seconds back into an absolute time: 30 saved with Time.time at
        // 5 gives 35.
        fCanUseTime = Time.time + i_oneItemArchive.fLeftTimeToUse;
        return true;
    }

    #region 增加

    public void Add(int i_nNum)
    {
        // Only the upper end is capped, so 95 plus 10 gives 99.
        nNum += i_nNum;
        if (nNum > 99)
        {
            nNum = 99;
        }
    }
    #endregion
}
