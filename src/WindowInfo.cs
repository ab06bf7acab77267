/*
 * A serializable holder whose DeepCopy returns a memberwise clone of the object.
 */
using System;

/// <summary>
/// 任务编辑器中节点窗口的信息
/// </summary>
[Serializable]
public class WindowInfo
{
    public WindowInfo DeepCopy()
    {
        return (WindowInfo)MemberwiseClone();
    }
}
