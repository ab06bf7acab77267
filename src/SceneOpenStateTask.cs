/// <summary>
/// 场景开启节点
/// </summary>
public class SceneOpenStateTask : Task
{
    public SceneOpenStateTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        string scenename = taskNode.scenename.ToString();
        // Passes the scene name, switchoc's enum name and allNodeStr as strings to
        // SetOneSceneState, then finishes the node.
        Main.SceneOpenMgr.SetOneSceneState(scenename, taskNode.switchoc.ToString(),taskNode.allNodeStr);

        Finish(taskNode.id, string.Empty, false);
    }
}
