/*
 * Plays an NPC's animation and waits for the length that Play returns. It then moves this object
 * to the NPC, activates its children as the explosion effect and hides the NPC.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 剧情: NPC播放自爆动作, 动作结束时在其位置显示本物体下的爆炸特效, NPC消失
/// </summary>
public class NpcZiBao : MonoBehaviour
{
    public void StarFly(int npcId, string ani)
    {
        ArrayList list = Main.actorMgr.GetActorsFromID(npcId);
        if (list.Count == 0)
        {
            Debug.LogError("NpcZiBao not have npc:" + npcId);
            return;
        }
        StartCoroutine(ZiBao((Actor)list[0], npcId, ani));
    }

    IEnumerator ZiBao(Actor actor, int npcId, string ani)
    {
        float len = actor.aniCtrl.Play(ani);
        yield return new WaitForSeconds(len);
        transform.position = actor.moveCtrl.GetPosition();
        // The children are expected to start inactive. Looping over the transform visits each
        // direct child once.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        Main.actorMgr.HideActor(npcId);
    }
}
