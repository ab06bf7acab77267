using System;

/// <summary>
/// 一个场景的开启状态 (世界地图卷轴), 存于任务存档
/// </summary>
[Serializable]
public class OneSceneState
{
    public string sceneName = string.Empty;
}
