/*
 * Opens the talk screen for the node through FightUIInterface.CreateScreenBlackTween and does not
 * finish the node here. During a story break the node finishes at once.
 */
using UnityEngine;

/// <summary>
/// 新对话类
/// </summary>
public class NewTalkTask : Task
{
    public NewTalkTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        if (Main.taskMgr.breakTaskCs.getBreakType() != BreakTaskType.none)
        {
            Finish(taskNode.id, string.Empty, false);
            return;
        }

        bool xuyao = false;
        //判断一下，这个nextid下面是否有对话npc,有的话，就隐藏对话按钮toggle。(没有对话框的情况会出问题，所以加nextid存在的条件)
        if (taskNode.nextid != string.Empty)
        {
            xuyao = Main.taskMgr.CheckNextTalk2(taskNode.nextid);
        }
        // xuyao stays false when nextid is empty.
        FightUIInterface.CreateScreenBlackTween(taskNode, 3, xuyao);
    }
}
