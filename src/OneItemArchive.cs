/*
 * Serializable save record for one item, written by Item.CreateArchive and read by
 * Item.LoadArchive, in which fLeftTimeToUse holds the cooldown seconds still remaining.
 */
using UnityEngine;

[System.Serializable]
public class OneItemArchive
{
    public string strName = string.Empty;
    public string strIcon = string.Empty;
    public ItemType eType = ItemType.SpecialItem;
    public int nID;
    public bool bHaveReceived = false;
    public int nNum;
    public float fLeftTimeToUse = 0.0f;

    public OneItemArchive()
    {
    }

}
