/*
 * Moves the first actor found for an NPC id from where it stands to this object's position along
 * an arc over flyTime seconds. The given animation starts at launch, and HideActor is called for
 * the id on arrival.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 剧情: NPC播放动作后沿弧线飞到本物体的位置, 落地后离场(隐藏)
/// </summary>
public class NpcFly : MonoBehaviour
{
    public float flyTime = 1.5f;
    public float height = 3f;

    public void StarFly(int npcId, string ani)
    {
        ArrayList list = Main.actorMgr.GetActorsFromID(npcId);
        if (list.Count == 0)
        {
            Debug.LogError("NpcFly not have npc:" + npcId);
            return;
        }
        StartCoroutine(Fly((Actor)list[0], npcId, ani));
    }

    IEnumerator Fly(Actor actor, int npcId, string ani)
    {
        actor.aniCtrl.Play(ani);
        Vector3 start = actor.moveCtrl.GetPosition();
        Vector3 end = transform.position;
        float t = 0;
        while (t < 1f)
        {
            t = Mathf.Min(1f, t + Time.deltaTime / flyTime);
            // The height offset is sin(t·π)·height, which is 0 at both ends and 3 units at t=0.5
            // with the defaults. Min caps t at 1, so the last frame lands exactly on the end
            // point.
            actor.moveCtrl.SetPosition(Vector3.Lerp(start, end, t) + new Vector3(0, Mathf.Sin(t * Mathf.PI) * height, 0));
            yield return null;
        }
        Main.actorMgr.HideActor(npcId);
    }
}
