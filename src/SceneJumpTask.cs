/*
 * Finishes the node first. If the target scene is not already loaded, it then switches actors out,
 * resets the game state to Normal and loads the scene with allNodeStr. Jumping to the loaded scene
 * only logs an error.
 */
using UnityEngine;
/// <summary>
/// 地图跳转
/// </summary>
public class SceneJumpTask : Task
{
    public SceneJumpTask()
    {


    }

    public override void Exec(MainTaskNode taskNode)
    {

        string scenename = taskNode.scenename.ToString();

        Finish(taskNode.id, string.Empty, false);
        if (Application.loadedLevelName != scenename)
        {
            Main.actorMgr.SwitchScene();
            Main.stateMgr.setCurrState(GameStateManager.GameState.Normal);
            Main.sceneMgr.LoadScene(taskNode.scenename.ToString(), taskNode.allNodeStr, true);
        }
        else
        {
			Debug.LogError("bu Neng Tian Xie CurrentScene");
        }
    }
}
