/*
 * Opens the verse input window and waits for Main.uiMgr.TiShi to report the result. FinishAnswer
 * then finishes the node and passes firstid when the result is true and secondid when it is false.
 */
using UnityEngine;

/// <summary>
/// 填词
/// </summary>
public class AnswerTask : Task
{
    private MainTaskNode curNode;

    public AnswerTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        //开启填词面板
        curNode = taskNode;
        Main.uiMgr.TiShi += FinishAnswer;
        FightUIInterface.OpenShiCiInputWindow(
            Main.languageMgr.GetText(taskNode.allNodeStr), 
            Main.languageMgr.GetText(taskNode.allNodeStr2),
            true
        );//输入完后有事件callback到FinishAnswer中
    }

    /// <summary>
    /// 完成问答
    /// </summary>
    /// <param name="result"></param>
    public void FinishAnswer(bool result)
    {
        // Unsubscribes first so that one input completes the node only once. curNode must already
        // have been set by Exec.
        Main.uiMgr.TiShi -= FinishAnswer;
        string taskid = string.Empty;
        if (result)
        {
            taskid = curNode.firstid;
        }
        else
        {
            taskid = curNode.secondid;
        }

        Finish(curNode.id, taskid, false);
    }

}
