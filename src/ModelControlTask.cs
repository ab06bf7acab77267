/*
 * Runs scene-specific story set pieces chosen by scenemodel, including level switches, a ship
 * sequence, a jump, NPC flights and self-destruct, camera shakes, a scripted NPC move and particle
 * effects. Nothing happens unless the node's scene name equals the loaded level's name, and in
 * that case the node is not finished. Most branches finish the node right after starting their
 * effect. The WXC, LYZ and ship branches, and the NpcMove branch when its object exists, pass the
 * node id or node on and call no Finish here. A scenemodel with no branch also leaves the node
 * unfinished.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 剧情用关卡控制
/// </summary>
public class ModelControlTask : Task
{
    private GameObject dadou_EClone;
    public ModelControlTask()
    {

    }

    public override void Exec(MainTaskNode taskNode)
    {
        // Application.loadedLevelName is the active scene's name, so a node for any other scene
        // returns without finishing.
        if (taskNode.scenename.ToString() == Application.loadedLevelName)
        {
            if (taskNode.scenemodel == SceneModel.wxc_Qiao)
            {
                // This branch and the next two pass taskNode.id on and call no Finish here.
                Main.leveMgr.WXC.SetShiQiaoSwich(taskNode.id);
            }
            else if (taskNode.scenemodel == SceneModel.lyz_Men)
            {
                Main.leveMgr.LYZ.OpenStoneDoor(taskNode.id);
            }
            else if (taskNode.scenemodel == SceneModel.xiHuxd_Chuan)
            {
                FightUIInterface.StartShipTask(taskNode.id);
            }
            else if (taskNode.scenemodel == SceneModel.shaoLinSi_tiaoYa)
            {
                // Requires an active object named ParticularStory that carries a ShaoLinSiTiaoYa
                // component.
                GameObject tiaoyaTemp = GameObject.Find("ParticularStory");
                ShaoLinSiTiaoYa tiaoya = tiaoyaTemp.GetComponent<ShaoLinSiTiaoYa>();
                tiaoya.StarJump(taskNode.id);
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.TianRenJiaoHY_B001Fly)
            {
                // Each flight branch needs its named object with the component present. The number
                // and string are passed to StarFly as they are.
                GameObject fly = GameObject.Find("B001Fly");
                NpcFly m_NpcFly = fly.GetComponent<NpcFly>();
                m_NpcFly.StarFly(20100, "tiaozou");
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.TianRenJiaoHY_B013Fly)
            {
                GameObject fly = GameObject.Find("B013Fly");
                NpcFly m_NpcFly = fly.GetComponent<NpcFly>();
                m_NpcFly.StarFly(21300, "zibao");
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.TianRenJiaoZongTan_ZiBao)
            {
                // NpcZiBao has its own StarFly, called with the same arguments as in the B013Fly
                // branch.
                GameObject fly = GameObject.Find("B013ZiBao");
                NpcZiBao ziBao = fly.GetComponent<NpcZiBao>();
                ziBao.StarFly(21300, "zibao");
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.cuiyanmen_DouDong)
            {
                // Each shake branch calls one fixed camera manager method and finishes at once.
                Main.cameraMgr.CYMShakeCamera();
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.RongJinZongBu_DouDong1)
            {
                Main.cameraMgr.RJZBShakeCamera1();
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.RongJinZongBu_DouDong2)
            {
                Main.cameraMgr.RJZBShakeCamera2();
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.NpcMove)
            {
                // When MoveTask exists, the whole node goes to NpcMoveSpTask.StartMove and no
                // Finish is called here. Without it, the node finishes immediately.
                GameObject moveTask = GameObject.Find("MoveTask");
                if (moveTask != null)
                {
                    NpcMoveSpTask vMT = moveTask.GetComponent<NpcMoveSpTask>();
                    vMT.StartMove(taskNode);
                }
                else
                {
                    Finish(taskNode.id, string.Empty, false);
                }
            }
            else if (taskNode.scenemodel == SceneModel.TianRenJiaoZongTan_DaDou)
            {
                // Without a StoryPartile object the effect is skipped, but the node still
                // finishes.
                GameObject pl = GameObject.Find("StoryPartile");
                if (pl != null)
                {
                    ParticlePlay pp = pl.GetComponent<ParticlePlay>();
                    // SwitchOC.open plays the effect, and an empty name is passed in the other
                    // case.
                    if (taskNode.switchoc == SwitchOC.open)
                    {
                        pp.Play("dadou_E");
                    }
                    else
                    {
                        pp.Play(string.Empty);
                    }
                }
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.CuiYanMen_MengJi)
            {
                // Only the first actor with id 20700 anchors the effect. With no such actor, or no
                // StoryPartile object, the effect is skipped and the node still finishes.
                ArrayList list = Main.actorMgr.GetActorsFromID(20700);
                if (list.Count > 0)
                {
                    Actor actor = (Actor)list[0];
                    GameObject pl = GameObject.Find("StoryPartile");
                    if (pl != null)
                    {
                        ParticlePlay pp = pl.GetComponent<ParticlePlay>();
                        pp.Play("B007mengji_E", actor.GetObject());
                    }
                }
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.CuiYanMen_XuLi)
            {
                // Works like the MengJi branch with a different effect name.
                ArrayList list = Main.actorMgr.GetActorsFromID(20700);
                if (list.Count > 0)
                {
                    Actor actor = (Actor)list[0];
                    GameObject pl = GameObject.Find("StoryPartile");
                    if (pl != null)
                    {
                        ParticlePlay pp = pl.GetComponent<ParticlePlay>();
                        pp.Play("B007xuli_E", actor.GetObject());
                    }
                }
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.CuiYanMen_XuZhong)
            {
                // Works like the MengJi branch with a different effect name.
                ArrayList list = Main.actorMgr.GetActorsFromID(20700);
                if (list.Count > 0)
                {
                    Actor actor = (Actor)list[0];
                    GameObject pl = GameObject.Find("StoryPartile");
                    if (pl != null)
                    {
                        ParticlePlay pp = pl.GetComponent<ParticlePlay>();
                        pp.Play("B007xuzhong_E", actor.GetObject());
                    }
                }
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.RongJinZongBu_JiNeng3_JQ)
            {
                // Works like the CuiYanMen branches but uses actor 10700, and only this branch
                // logs an error when StoryPartile is missing.
                ArrayList list = Main.actorMgr.GetActorsFromID(10700);
                if (list.Count > 0)
                {
                    Actor actor = (Actor)list[0];
                    GameObject pl = GameObject.Find("StoryPartile");
                    if (pl != null)
                    {
                        ParticlePlay pp = pl.GetComponent<ParticlePlay>();
                        pp.Play("A002jineng3JQ_E", actor.GetObject());
                    }
                    else
                    {
                        Debug.LogError("RongJinZongBu StoryPartile not Found!! ");
                    }
                }
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.RongJinZongBu_JiNeng4_JQ)
            {
                // Works like the JiNeng3 branch with another effect name and without the error
                // log.
                ArrayList list = Main.actorMgr.GetActorsFromID(10700);
                if (list.Count > 0)
                {
                    Actor actor = (Actor)list[0];
                    GameObject pl = GameObject.Find("StoryPartile");
                    if (pl != null)
                    {
                        ParticlePlay pp = pl.GetComponent<ParticlePlay>();
                        pp.Play("A002jineng4JQ_E", actor.GetObject());
                    }
                }
                Finish(taskNode.id, string.Empty, false);
            }
            else if (taskNode.scenemodel == SceneModel.WuLingZhen_XinHaoDan)
            {
                // Find with a slash-separated path walks the hierarchy from a root object. The
                // ParticleSystem on the object is played only if the object is found.
                GameObject xinhaodan = GameObject.Find("03_Particle/XinHaoDan_E/bao");
                if (xinhaodan != null)
                {
                    ParticleSystem ps = xinhaodan.GetComponent<ParticleSystem>();
                    ps.Play();
                }
                Finish(taskNode.id, string.Empty, false);
            }
        }
    }
}
