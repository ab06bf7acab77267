/*
 * Holds an equipped item's ID, body slot, object and drag handler.
 */
using UnityEngine;

class UIEquip
{
    public int nID;
    public BodyPart eBodyPart;
    public GameObject obj;
    public OneItemDragEvent slot;
}
