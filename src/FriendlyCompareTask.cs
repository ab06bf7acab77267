/*
 * Picks a branch by favorability. The first FriendsValue whose requirements all hold sends the
 * node to its nxtnodeid; if none holds, the node finishes normally.
 */
using System.Collections.Generic;

public class FriendlyCompareTask : Task
{
    public FriendlyCompareTask()
    {
    }

    public override void Exec(MainTaskNode taskNode)
    {
        List<FriendsValue> _lstfri = taskNode.Favorability;
        foreach (FriendsValue fri in _lstfri)
        {
            bool IsHaoGan = true;
            // Type "0" needs the first favorability to be at least haogan, and type "1" needs it
            // to be at least the second one. Other types, and an empty requirement list, always
            // pass.
            foreach (Requirement re in fri.requirement)
            {
                int nfir = Main.actorMgr.GetFavorability(TaskConfigure.GetFavorabilityType(re.firistid));
                if (re.type == "0")
                {
                    // For example, haogan "50" with favorability 40 fails this entry. int.Parse
                    // throws on non-numeric text.
                    if (nfir < int.Parse(re.haogan))
                    {
                        IsHaoGan = false;
                        break;
                    }
                }
                else if (re.type == "1")
                {

                    int nsec = Main.actorMgr.GetFavorability(TaskConfigure.GetFavorabilityType(re.secondid));
                    if (nfir < nsec)
                    {
                        IsHaoGan = false;
                        break;
                    }
                }
            }

            if (IsHaoGan)
            {
                Main.taskMgr.GoNext(taskNode.id, fri.nxtnodeid, false);
                return;
            }

        }
        Finish(taskNode.id, string.Empty, false);


    }



}
