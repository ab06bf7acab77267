/*
 * Scales the terrain's detail, tree and heightmap settings and the global texture limit by a
 * quality level from 0 to 5. InitializeSceneSettings records the terrain's own values once per
 * terrain, and InitializeQualitySettings clamps the level and applies it to Unity's quality
 * setting. UpdateAllSettings then derives the live terrain values from that record, so repeated
 * updates never compound. InitializeGameSettings clears the record flag, so the next scene call
 * records afresh.
 */
using UnityEngine;

/// <summary>
/// 画质设置 (挂在MainObject上): 按画质等级(0-5)设置Unity画质档, 贴图精度和地形的远近细节
/// </summary>
public class GameQualitySetting : MonoBehaviour
{
    public Terrain nearTerrain;

    /// <summary>
    /// Starts at 3 until InitializeQualitySettings runs; it indexes six-entry tables, so it must
    /// stay within 0 to 5.
    /// </summary>
    private int qualityLevel = 3;
    // 场景地形的原始设置
    private SceneSettings sceneSettings = new SceneSettings();

    // 各画质等级: 贴图降级, 细节距离, 树距离, 地形误差
    private static int[] textureLimit = { 2, 1, 1, 0, 0, 0 };
    /// <summary>
    /// At level 0 detail objects scale to 0, which hides them; tree distances use at least 0.3 of
    /// this factor.
    /// </summary>
    private static float[] detailScale = { 0f, 0.3f, 0.5f, 0.7f, 0.85f, 1f };
    /// <summary>
    /// Acts as a floor: the terrain's own recorded pixel error is kept when it is larger.
    /// </summary>
    private static float[] pixelError = { 50f, 30f, 15f, 8f, 5f, 5f };

    // 游戏默认设置
    public void InitializeGameSettings()
    {
        sceneSettings.sceneInitialized = false;
    }

    // 记录当前场景地形的原始设置 (每个场景一次)
    public void InitializeSceneSettings()
    {
        // A reference to a terrain destroyed with the previous scene compares equal to null under
        // Unity's overloaded ==, so the new scene's active terrain is picked up and marked for
        // recording.
        if (nearTerrain == null)
        {
            nearTerrain = Terrain.activeTerrain;
            sceneSettings.sceneInitialized = false;
        }
        // Returns once values are recorded, so the record keeps the terrain's authored settings
        // rather than already scaled ones.
        if (nearTerrain == null || sceneSettings.sceneInitialized)
            return;
        sceneSettings.detailObjectDistance = nearTerrain.detailObjectDistance;
        sceneSettings.detailObjectDensity = nearTerrain.detailObjectDensity;
        sceneSettings.treeDistance = nearTerrain.treeDistance;
        sceneSettings.nearTerrainPixelError = nearTerrain.heightmapPixelError;
        sceneSettings.terrainTreesBillboardStart = nearTerrain.treeBillboardDistance;
        sceneSettings.maxMeshTrees = nearTerrain.treeMaximumFullLODCount;
        sceneSettings.heightmapMaximumLOD = nearTerrain.heightmapMaximumLOD;
        sceneSettings.sceneInitialized = true;
    }

    public void InitializeQualitySettings(int level)
    {
        // Out-of-range levels are clamped, for example 7 becomes 5 and -1 becomes 0.
        qualityLevel = Mathf.Clamp(level, 0, 5);
        QualitySettings.SetQualityLevel(qualityLevel);
    }

    public void UpdateAllSettings()
    {
        UpdateTextureLimit();
        // The texture limit above still applies when there is no terrain or nothing has been
        // recorded.
        if (nearTerrain == null || !sceneSettings.sceneInitialized)
            return;
        // Example at level 1: scale is 0.3, so a recorded detail distance of 80 becomes 24, and
        // tree distances use Max(0.3, 0.3) = 0.3 of their recorded value.
        float scale = detailScale[qualityLevel];
        nearTerrain.detailObjectDistance = sceneSettings.detailObjectDistance * scale;
        nearTerrain.detailObjectDensity = sceneSettings.detailObjectDensity * scale;
        nearTerrain.treeDistance = sceneSettings.treeDistance * Mathf.Max(scale, 0.3f);
        nearTerrain.treeBillboardDistance = sceneSettings.terrainTreesBillboardStart * Mathf.Max(scale, 0.3f);
        // The cast truncates: 50 full-detail trees at scale 0.85 give 42.
        nearTerrain.treeMaximumFullLODCount = (int)(sceneSettings.maxMeshTrees * scale);
        // A larger pixel error means a coarser heightmap; level 0 forces at least 50.
        nearTerrain.heightmapPixelError = Mathf.Max(sceneSettings.nearTerrainPixelError, pixelError[qualityLevel]);
        // Levels 0 and 1 raise the maximum LOD by one above the recorded value, which gives a
        // coarser heightmap.
        nearTerrain.heightmapMaximumLOD = qualityLevel < 2 ? sceneSettings.heightmapMaximumLOD + 1 : sceneSettings.heightmapMaximumLOD;
    }

    // 切换场景前按画质设置贴图精度
    public void UpdateTextureLimit()
    {
        // A limit of 2 renders textures at a quarter of their size per side (level 0), and 1 at
        // half size (levels 1 and 2).
        QualitySettings.masterTextureLimit = textureLimit[qualityLevel];
    }
}
