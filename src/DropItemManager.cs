/*
 * Passes a pick-up request on to the given DropBag and ignores a null bag.
 */
using UnityEngine;

public class DropItemManager
{
    public void EnterScene()
    {

    }

    public void PickDropBag(DropBag i_DropBag)
    {
        if (i_DropBag == null)
        {
            return;
        }
        i_DropBag.PickDropBag();
    }
}
