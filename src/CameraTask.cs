/// <summary>
/// Plays the node's camera animation after leaving player-controlled camera mode. During a story
/// break it goes straight to the next node instead.
/// </summary>
public class CameraTask : Task
{
    public CameraTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none)
        {	// 剧情打断需要直接过掉
            Main.taskMgr.GoNext(taskNode.id, string.Empty, false);
            return;
        }

        // 如果在玩家自由视角状态下,打开摄像机总控.
        if (Main.cameraMgr.GetCameraV() != CameraMode.None)
        {
            Main.cameraMgr.SetCameraV(CameraMode.None);
        }

        // No Finish is called here; the node id is handed to PlayCameraAni.
        Main.cameraMgr.PlayCameraAni(taskNode.cameraAni, taskNode.id);
    }
}
