/*
 * Sets the task state of treasure boxes from the integer in allNodeStr. It targets the loaded
 * level when the node names no scene, and the named scene otherwise, then finishes the node.
 */
using UnityEngine;

public class ShowHideItemsTask : Task 
{	
	public ShowHideItemsTask()
	{
		
	}
	
	public override void Exec(MainTaskNode taskNode)
	{
        int state = int.Parse(taskNode.allNodeStr);
        if(taskNode.scenename == SceneName.none)
        {
            Main.treasureBoxManager.SetTreasureBoxTaskState(Application.loadedLevelName,state);
        }
        else
        {
            Main.treasureBoxManager.SetTreasureBoxTaskState(taskNode.scenename.ToString(),state);
        }
        
		Finish(taskNode.id, string.Empty);    
	}
}
