/*
 * Opens the fishing prompt when the player's object enters this trigger and passes this transform
 * and FishingId to FishManager. It skips during a task, while fishing, in Fighting or Talking, for
 * FishingId zero, or when the player is within 0.2 units of this object.
 */
using UnityEngine;

public class FishShield : MonoBehaviour {

    public int FishingId;
    float minDistance = 0.2f;
    void OnTriggerEnter(Collider col)
    {
        if (Main.taskMgr.taskStatus) { return; }
        if (col.gameObject != Main.actorMgr.GetMajor().GetObject()) { return; }
        if (Main.fishMgr.FishState) { return; }//正在钓鱼不再触发
        if (Vector3.Distance(transform.position, Main.actorMgr.GetMajor().moveCtrl.GetTransform().position) < minDistance) { return; }
        if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Fighting) { return; }
        if (Main.stateMgr.getCurrState() == GameStateManager.GameState.Talking) { return; }
        if (FishingId == 0) { return; }
        Main.fishMgr.SetPosDir(transform, FishingId);
        Main.fishMgr.SendFish();
    }
}
