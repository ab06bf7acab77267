/*
 * Keeps the open scenes as a list in which being present means being open. Opening adds an entry
 * for a name only once and closing removes it, so SetOneSceneState never adds a name twice.
 */
using System.Collections.Generic;

/// <summary>
/// 世界地图上已开启的场景 (表中有即开启). 任务节点 sceneState 开/关一个场景, 随任务存档 (TaskArchive.sceneStateLst).
/// </summary>
public class SceneOpenManager
{
    private List<OneSceneState> sceneLst = new List<OneSceneState>();

    // 新游戏: 没有开启的场景
    public void InitState()
    {
        // InitState replaces the list with a new one. Clear empties the existing list instead,
        // which also empties it for any caller still holding that list.
        sceneLst = new List<OneSceneState>();
    }

    public void Clear()
    {
        sceneLst.Clear();
    }

    // switchOC: "open" 开启, 其它关闭
    public void SetOneSceneState(string scene, string switchOC, string allNodeStr)
    {
        OneSceneState state = sceneLst.Find(s => s.sceneName == scene);
        if (switchOC == SwitchOC.open.ToString())
        {
            if (state == null)
            {
                state = new OneSceneState();
                state.sceneName = scene;
                sceneLst.Add(state);
            }
        }
        else if (state != null)
        {
            sceneLst.Remove(state);
        }
    }

    public List<OneSceneState> GetOpenScenes()
    {
        // Both getters return the live list, not a copy, so a caller that changes the list changes
        // the open state.
        return sceneLst;
    }

    public List<OneSceneState> GetSceneStateLst()
    {
        return sceneLst;
    }

    public void SetSceneLst(List<OneSceneState> lst)
    {
        // The given list itself is kept, and null becomes an empty list.
        sceneLst = lst != null ? lst : new List<OneSceneState>();
    }
}
