/*
 * Fires a one-time autosave when the object named A001 enters this trigger, but only after the
 * camera manager reports isset. The trigger is skipped if its id was already recorded, if it has
 * no story trigger data, or if a set bigid1 fails the task range check. The id is recorded only
 * after a save, so a skipped trigger can fire later.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class AutoSaveTrigger : MonoBehaviour
{
	public string  triggerId;
	
    void OnTriggerEnter(Collider col)
    {
		if(!Main.cameraMgr.isset)
		{
			return;
		}
		
		if(col.gameObject.name == "A001")
		{
			bool haveSaved = Main.archiveMgr.getAutoSaveStatus(triggerId);
			if(haveSaved)
			{
				Debug.Log("AutoSaveTrigger already triggered:" + triggerId);
				return;
			}

            OneStoryTrigger storyTrigger = StoryResManager.getStoryTriggerData(triggerId);
			if(null == storyTrigger)
			{
				return;
			}
			
            if (storyTrigger.bigid1 != string.Empty)
            {
                // Both range bounds are passed as "bigid-smallid" strings.
                if (!CheckTaskQujianId.GetInstance().CheckIdIn(storyTrigger.bigid1 + "-" + storyTrigger.smallid1, storyTrigger.bigid2 + "-" + storyTrigger.smallid2))
                {
                    return;
                }
            }
		
			Main.archiveMgr.AutoSave();
			Main.archiveMgr.addTriggeredAutoSave(triggerId);
		}
    }
}
