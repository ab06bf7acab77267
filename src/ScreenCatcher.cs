/*
 * Captures a thumbnail of the main camera's view for a save slot and then refreshes the save UI
 * with the current save summary.
 */
using System;
using System.IO;
using UnityEngine;

public class ScreenCatcher 
{
    private const int CaptureWidth = 100;
    private const int CaptureHeight = 50;

    public static void SaveScreen(int index)
    {
        // Renders at full screen size with a 16-bit depth buffer.
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 16);
        Texture2D screenShot = CreateTex2d(Screen.width, Screen.height);
        Camera cam = Main.GameMainCamera.camera;
        // The camera's depth is set to -2 during the capture and to -1 afterwards.
        cam.depth = -2;
        cam.targetTexture = rt;
        cam.Render();
        // ReadPixels copies from the active render texture, so rt stays active until the copy is
        // done and is unset afterwards.
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, screenShot.width, screenShot.height), 0, 0);
        cam.targetTexture = null;
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(rt);
        rt = null;
        // The encoded bytes go to UserData/Snapshot/thumb_<index>.jpg under dataPath;
        // CreateDirectory leaves an existing folder as it is.
        byte[] jpg = screenShot.EncodeToPNG();
        string path = Application.dataPath + "/UserData/Snapshot" + "/"
            + "thumb_" + index.ToString() + ".jpg";
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        System.IO.File.WriteAllBytes(path, jpg);
        UnityEngine.Object.Destroy(screenShot);
        screenShot = null;
        cam.depth = -1;
        cam = null;

        // Runs after ArchiveManager.Save has set the current summary, which is passed along here.
        FightUIInterface.FlushSaveGameData(2, Main.archiveMgr.getCurrShowData());
    }

    private static Texture2D CreateTex2d(int width, int height)
    {
        return new Texture2D(width, height, TextureFormat.RGB24, false);
    }
}
