/*
 * Marks the scene as finished loading and refreshes its obstacles and quality settings.
 * Main.EnterScene is called last, after those settings are in place.
 */
using UnityEngine;

/// <summary>
/// 每个场景的 SceneControl 上: 场景内容生成完(SceneObjGenerater.CheckLoadDone)后进入场景
/// </summary>
public class SceneInitControl : MonoBehaviour
{
    public SceneInitState state = SceneInitState.LoadingConfig;

    public void EnterScene()
    {
        state = SceneInitState.Finish;
        // 本场景的阻挡和地形画质
        FightAreaShield.GetInstance().UpdateObstacles();
        Main.settingMgr.qualitySetting.InitializeSceneSettings();
        Main.settingMgr.qualitySetting.UpdateAllSettings();
        // 各管理器进入场景, 设置当前场景名
        Main.EnterScene();
    }
}
