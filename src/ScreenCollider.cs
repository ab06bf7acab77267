/*
 * Trigger that sends the major to nextscreen, passing the current level name as the spawn point,
 * after actorMgr is told about the switch.
 */
using UnityEngine;

/// <summary>
/// 场景出口: 主角进入后切换到nextscreen, 出生在新场景中以本场景名命名的出生点
/// </summary>
public class ScreenCollider : MonoBehaviour
{
    public string nextscreen = string.Empty;

    void OnTriggerEnter(Collider other)
    {
        Actor major = Main.actorMgr.GetMajor();
        // Only the major's own transform counts, and an empty nextscreen turns the exit off.
        if (major == null || other.transform != major.moveCtrl.GetTransform() || nextscreen == string.Empty)
            return;
        Main.actorMgr.SwitchScene();
        Main.sceneMgr.SwitchScene(nextscreen, Application.loadedLevelName, true);
    }
}
