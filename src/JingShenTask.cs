/*
 * Switches one camera effect on or off, chosen by camEffect: depth of field, camera motion blur or
 * motion blur. It then finishes the node. For depth of field, a nonzero radius sets a fixed focus
 * distance, while a zero radius focuses on the object whose id is in allNodeStr. Any other
 * camEffect value only finishes the node.
 */
using System;

/// <summary>
/// 精神挂件
/// </summary>
public class JingShenTask : Task
{
    public JingShenTask()
    {


    }

    public override void Exec(MainTaskNode taskNode)
    {
        if (taskNode.camEffect == CameraEffect.DepthMask)
        {
            // Here SwitchOC.open turns the effect on and any other value turns it off. The same
            // holds in every branch below.
            if (taskNode.switchoc == SwitchOC.open)
            {
                Main.cameraMgr.startDepthView(true);
                // The focus object is cleared with null and zeros before the fixed distance,
                // focalSize, aperture and maxBlurDis are set.
                if (taskNode.radius != 0)
                {
                    Main.cameraMgr.setFocusObj(null, 0, 0, 0);
                    Main.cameraMgr.setDepthDistance(taskNode.radius, taskNode.focalSize, taskNode.aperture, taskNode.maxBlurDis);
                }
                else
                {
                    // With a zero radius and an empty allNodeStr, depth view is turned on but no
                    // focus is set.
                    if (taskNode.allNodeStr != string.Empty)
                    {
                        UnityEngine.Transform tf = Main.blurManager.GetFocusObj(GameData.ReadInt(taskNode.allNodeStr));
                        // The blur manager's object is preferred. Otherwise the first actor with
                        // that id supplies the transform, and if neither exists an error is
                        // logged.
                        if (tf != null)
                        {
                            Main.cameraMgr.setFocusObj(tf, taskNode.focalSize, taskNode.aperture, taskNode.maxBlurDis);
                        }
                        else
                        {
                            System.Collections.ArrayList list = Main.actorMgr.GetActorsFromID(GameData.ReadInt(taskNode.allNodeStr));
                            if (list.Count > 0)
                            {
                                Main.cameraMgr.setFocusObj((list[0] as Actor).moveCtrl.GetTransform(), taskNode.focalSize, taskNode.aperture, taskNode.maxBlurDis);
                            }
                            else
                            {
                                UnityEngine.Debug.LogError("can Not found Blur Object ID:" + taskNode.allNodeStr);
                            }
                        }
                    }
                }
            }
            else
            {
                Main.cameraMgr.startDepthView(false);
            }
        }
        else if (taskNode.camEffect == CameraEffect.CameraMotionBlur)
        {
            if (taskNode.switchoc == SwitchOC.open)
            {
                Main.cameraMgr.OpenCamMotionBlur(taskNode.blurDegree, taskNode.minBlur, taskNode.maxBlur);
            }
            else
            {
                Main.cameraMgr.CloseCamMotionBlur();
            }
        }
        else if (taskNode.camEffect == CameraEffect.MotionBlur)
        {
            if (taskNode.switchoc == SwitchOC.open)
            {
                Main.cameraMgr.OpenMotionBlur(taskNode.blurDegree);
            }
            else
            {
                Main.cameraMgr.CloseMotionBlur();
            }
        }

        Finish(taskNode.id, string.Empty, false);
    }
}
