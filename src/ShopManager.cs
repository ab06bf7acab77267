/*
 * Looks up a shop's stock for an NPC id and triggers that NPC's task through the first live actor
 * with that id.
 */
using UnityEngine;
using System.Collections;

public class ShopManager {

	// Use this for initialization
	public ShopManager () {
	}
	
    public ArrayList GetShopItemList(int i_nNPCID)
    {
        ArrayList itemlist = new ArrayList();

        NPCInfo npcInfo = Main.dataMgr.npcData.GetNPCInfo(i_nNPCID);

        // An unknown NPC gives an empty list, and item ids missing from the item table are
        // skipped.
        if(npcInfo != null){
			foreach(int itemID in npcInfo.arrItems){
				ItemInfo itemInfo = Main.dataMgr.itemData.GetItemInfo(itemID);
				if(itemInfo!= null){
					itemlist.Add(itemInfo);
				}
			}
        }

        return itemlist;
    }

    public bool HasTriggerTask(int i_nNPCID)
    {
        ArrayList list = Main.actorMgr.GetActorsFromID(i_nNPCID);
        if (list == null || list.Count == 0)
        {
            return false;
        }

        // Only the first actor with this id is checked.
        Actor actor = (Actor)list[0];

        ActorTriggerTask triggerTask = actor.GetObject().GetComponent<ActorTriggerTask>();

        return triggerTask != null;
    }

    public bool TriggerTask(int i_nNPCID)
    {
        ArrayList list = Main.actorMgr.GetActorsFromID(i_nNPCID);
        if (list == null || list.Count == 0)
        {
            return false;
        }

        Actor actor = (Actor)list[0];

        ActorTriggerTask triggerTask = actor.GetObject().GetComponent<ActorTriggerTask>();

        if (triggerTask != null)
        {
            triggerTask.TriggerTask();
        }

        // Returns true whenever an actor exists, even if it has no trigger component and nothing
        // was triggered.
        return true;
    }
}
