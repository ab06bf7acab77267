/*
 * Holds saved award progress for one chat: num counts completions, and isOver becomes true once
 * the item is granted.
 */
using UnityEngine;

[System.Serializable]
public class ChatSaveData
{
    public int chatId;
    public bool isOver = false;
    public int num = 0;
}
