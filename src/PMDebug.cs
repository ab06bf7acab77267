using UnityEngine;

/// <summary>
/// 调试输出
/// </summary>
public static class PMDebug
{
    public static void Log(string msg)
    {
        Debug.Log(msg);
    }
}
