/*
 * Shows chat lines from the server in one label and keeps only the newest maxLine messages.
 * InitAwake must run before the other methods, because it finds the panel, label and input and
 * hides the object until Open. The input's selected flag is exposed so other code can read or
 * clear it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 聊天框: 显示服务器发来的聊天消息(最多 maxLine 行), 输入框选中时屏蔽快捷键.
/// </summary>
public class ChatManage : MonoBehaviour
{
    private GameObject chatPanel;   //消息框(可收起)
    private UILabel chatLa;         //消息
    private UIInput chatInput;      //输入框
    private List<string> msgList = new List<string>();
    private int maxLine = 8;
    // 名字颜色, 按 colorTypeIndex 取, -1 或越界为白色
    private string[] nameColors = new string[] { "ffffff", "ffff00", "00ff00", "ff0000" };

    public void InitAwake()
    {
        chatPanel = transform.Find("ChatPanel").gameObject;
        chatLa = transform.Find("ChatPanel/ChatLabel").GetComponent<UILabel>();
        chatInput = transform.Find("ChatPanel/ChatInput").GetComponent<UIInput>();
        chatLa.text = string.Empty;
        gameObject.SetActive(false);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    //收起/展开消息框
    public void OpenAndClose()
    {
        chatPanel.SetActive(!chatPanel.activeSelf);
        // Collapsing the panel also deselects the input so it stops holding keyboard focus.
        if (!chatPanel.activeSelf)
        {
            SetTextSelected(false);
        }
    }

    public bool GetTextSelected()
    {
        return chatInput.selected;
    }

    public void SetTextSelected(bool flg)
    {
        chatInput.selected = flg;
    }

    public void GetServerChatMessage(string user, string msg, int color)
    {
        // NGUI colour markup wraps only the name. Example: color 2 turns user A into [00ff00]A:[-]
        // followed by the message.
        string nameColor = (color >= 0 && color < nameColors.Length) ? nameColors[color] : nameColors[0];
        msgList.Add("[" + nameColor + "]" + user + ":[-]" + msg);
        if (msgList.Count > maxLine)
        {
            // Each call adds one message, so dropping the single oldest entry keeps the count at
            // maxLine.
            msgList.RemoveAt(0);
        }
        chatLa.text = string.Join("\n", msgList.ToArray());
    }
}
