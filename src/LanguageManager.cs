/*
 * Holds one key-to-text table that LoadAnTxTEx fills from "key = value" lines and AddText fills
 * one entry at a time, with later writes replacing earlier ones; GetText reads it and is not
 * cleared between loads.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 任务文本: AssetManager.LoadTaskInfo 读入的文本, 格式同界面文本: 每行 key = value (以第一个 '=' 分开).
/// 未载入时 GetText 返回 "INIT FAIL", 无此 key 返回 "BAD KEY".
/// </summary>
public class LanguageManager
{
    private Hashtable htText = new Hashtable();

    public void LoadAnTxTEx(string text, string name)
    {
        int count = 0;
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.Trim();
            int idx = line.IndexOf('=');
            // idx <= 0 skips lines with no '=' and lines beginning with '=', so an empty key is
            // never stored.
            if (idx <= 0 || line.StartsWith("//"))
            {
                continue;
            }
            // For example, the line "a = x\ny" stores key "a" with a real line break in its text.
            htText[line.Substring(0, idx).Trim()] = line.Substring(idx + 1).Trim().Replace("\\n", "\n");
            count++;
        }
        Debug.Log("LanguageManager: " + name + " " + count + " texts");
    }

    public void AddText(string key, string text)
    {
        htText[key] = text;
    }

    public string GetText(string key)
    {
        if (htText.Count == 0)
        {
            return "INIT FAIL";
        }
        // The null check comes first because Hashtable.Contains throws on a null key.
        if (key == null || !htText.Contains(key))
        {
            return "BAD KEY";
        }
        return (string)htText[key];
    }
}
