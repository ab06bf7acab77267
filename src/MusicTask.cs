/// <summary>
/// 音乐挂件
/// </summary>
public class MusicTask : Task
{
    public MusicTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        // Only Play changes audio, starting soundId as background music. Any other type just
        // finishes the node below.
        if (taskNode.musicCTtype == MusicContrType.Play)
        {
            Main.audioMgr.PlayBackground(taskNode.soundId);
        }
        else
        {
        }
        Finish(taskNode.id, string.Empty, false);
    }
}
