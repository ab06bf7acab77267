/*
 * Lets a dropped bag lying in the world be picked up by clicking it. LeftClicked first checks that
 * the controlled actor is close enough. If not, the actor walks toward the item, the item is
 * registered with the move controller, and nothing is picked up on this click. When close, the
 * actor turns to face the item and the bag given through SetBag goes to
 * FightUIInterface.PickUpItem.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{
    private int nID;
    private DropBag bag;

    public void LeftClicked()
    {
        if (CheckDistance() == false)
        {
            return;
        }

        if (bag == null)
        {
            return;
        }
        // The direction has its y set to 0 so that the actor turns only around the vertical axis.
        Vector3 t_dir = transform.position - Main.actorMgr.GetCurControlActor().moveCtrl.GetPosition();
        t_dir.y = 0;
        Main.actorMgr.GetCurControlActor().moveCtrl.Look(t_dir);
        FightUIInterface.PickUpItem(bag);
    }

    public void SetBag(DropBag i_bag)
    {
        bag = i_bag;
    }   

    /// <summary>
    /// 检查距离。
    /// </summary>
    /// <returns>距离是否够近。</returns>
    private bool CheckDistance()
    {
        Actor t_comActor = Main.actorMgr.GetCurControlActor();
        if (t_comActor == null)
        {
            return false;
        }

        if (t_comActor.moveCtrl.GetTransform() == null)
        {
            return false;
        }

        float dis = Vector3.Distance(transform.position, t_comActor.moveCtrl.GetPosition());

        if (dis > InputController.s_fClickDistance)
        {
            Vector3 t_pos = t_comActor.ai.moveAI.GetMiddlePoint(transform.position, t_comActor.moveCtrl.GetPosition(),
                                                                InputController.s_fClickMoveToDistance);
            // A zero result from GetMiddlePoint is treated as having no usable midpoint, so the
            // actor walks to the item itself.
            if (t_pos == Vector3.zero)
            {
                t_pos = transform.position;
            }
            t_comActor.moveCtrl.MoveTo(t_pos, ActorMoveType.None);
            t_comActor.moveCtrl.SetLeftClickTargetAfterMoveTo(this);
            return false;
        }
        else
        {
            return true;
        }
    }
}
