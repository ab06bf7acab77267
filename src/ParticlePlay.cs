/*
 * Loads particle prefabs from Resources when the component starts, choosing a set by the loaded
 * scene's name, and later spawns one of them on request. Start must run before Play, because Play
 * instantiates the fields that Start filled. A name from another scene's set finds its field
 * unloaded. Each Play destroys the previously spawned instance first, so at most one is kept. It
 * then places the new instance at its parent's origin with zero rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticlePlay : MonoBehaviour
{
    /// <summary>
    /// The one live spawned instance, replaced on every Play call.
    /// </summary>
    private GameObject curParticle;
    // 崔燕门的
    private Object mengji;
    private Object xuli;
    private Object xuzhong;
    
    // 人镜总部
    private Object RJZBJineng3;
    private Object RJZBJineng4;
    
    // 天人教 总坛
    private Object DaDou_E;

    private string path = "Prefabs/SpecialStory/Particle";

    private void Start()
    {
        // Only these three scene names load anything; in any other scene every prefab field stays
        // null.
        string scenceName = Application.loadedLevelName;
        if (scenceName == "CuiYanMen")
        {
            mengji = Resources.Load(path + "/B007mengji_E");
            xuli = Resources.Load(path + "/B007xuli_E");
            xuzhong = Resources.Load(path + "/B007xuzhong_E");
        }
        else if (scenceName == "RongJinZongBu")
        {
            RJZBJineng3 = Resources.Load(path + "/A002jineng3JQ_E");
            RJZBJineng4 = Resources.Load(path + "/A002jineng4JQ_E");
            // Only this scene's loads are checked at start; for the other scenes a missing prefab
            // shows up later, as Play's null log.
            if (RJZBJineng3 == null)
                Debug.LogError("RJZBJineng3 is null");
            if (RJZBJineng4 == null)
                Debug.LogError("RJZBJineng4 is null");
        }
        else if (scenceName == "TianRenJiaoZongTan")
        {
            DaDou_E = Resources.Load(path + "/dadou_E");
        }
            
    }

    private static Dictionary<string, int> abn;

    /// <summary>
    /// Every case except dadou_E dereferences PtParent, so those names need a non-null parent.
    /// dadou_E stays at the scene root, so its zeroed local position and rotation are world values.
    /// </summary>
    public void Play(string particleName, GameObject PtParent = null)
    {
        if (curParticle != null)
            Destroy(curParticle);
        switch (particleName)
        {
            case "B007mengji_E":
                curParticle = Instantiate(mengji) as GameObject;
                curParticle.transform.parent = PtParent.transform;
                break;

            case "B007xuli_E":
                curParticle = Instantiate(xuli) as GameObject;
                curParticle.transform.parent = PtParent.transform;
                break;

            case "B007xuzhong_E":
                curParticle = Instantiate(xuzhong) as GameObject;
                curParticle.transform.parent = PtParent.transform;
                break;

            case "A002jineng3JQ_E":
                curParticle = Instantiate(RJZBJineng3) as GameObject;
                curParticle.transform.parent = PtParent.transform;
                break;

            case "A002jineng4JQ_E":
                curParticle = Instantiate(RJZBJineng4) as GameObject;
                curParticle.transform.parent = PtParent.transform;
                break;

            case "dadou_E":
                curParticle = Instantiate(DaDou_E) as GameObject;
                break;
        }
        // The `as GameObject` cast gives null when the loaded asset is not a GameObject, which
        // lands in the error branch.
        if (curParticle != null)
        {
            curParticle.transform.localPosition = Vector3.zero;
            curParticle.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            Debug.LogError("Story Particle null !!");
        }
        
    }
}
