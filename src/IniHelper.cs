/*
 * Reads and writes key=value lines under [section] headers in a text file, comparing section and
 * key names without regard to case. Every call reloads the whole file through ReadLines, then
 * FindSection and FindKey locate the line. WriteValue replaces the found line, inserts the key at
 * the end of its section, or appends a new section, and then rewrites the whole file as UTF-8
 * without a byte-order mark. Nothing is cached, so edits made elsewhere are seen on the next read,
 * and a missing file reads as empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// ini文件读写: [section] 下的 key=value. 每次读都重新读文件, 写时整文件写回.
/// </summary>
public class IniHelper
{
    private string path;

    /// <summary>
    /// Only stores the path; the file is not touched until the first read or write.
    /// </summary>
    public IniHelper(string i_strPath)
    {
        path = i_strPath;
    }

    // 没有该项时返回空串
    public string ReadValue(string section, string key)
    {
        List<string> lines = ReadLines();
        int idx = FindKey(lines, section, key);
        if (idx < 0)
        {
            return string.Empty;
        }
        string line = lines[idx];
        // The value is everything after the first '=', trimmed, so the line "Name = a=b " gives
        // "a=b".
        return line.Substring(line.IndexOf('=') + 1).Trim();
    }

    public void WriteValue(string section, string key, string value)
    {
        List<string> lines = ReadLines();
        int idx = FindKey(lines, section, key);
        if (idx >= 0)
        {
            // The whole line is rebuilt, so the original spacing around '=' is lost.
            lines[idx] = key + "=" + value;
        }
        else
        {
            int sec = FindSection(lines, section);
            if (sec < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                // 插在该节最后一个非空行之后
                int end = sec + 1;
                // Moves forward to the next header or the end of the file, then back over blank
                // lines: for [S], a=1, blank, [T], the key is inserted at index 2, ahead of the
                // blank line.
                while (end < lines.Count && !lines[end].Trim().StartsWith("["))
                {
                    end++;
                }
                while (end > sec + 1 && lines[end - 1].Trim() == string.Empty)
                {
                    end--;
                }
                lines.Insert(end, key + "=" + value);
            }
        }
        string dir = Path.GetDirectoryName(path);
        // GetDirectoryName returns an empty string for a bare file name, so a directory is created
        // only when one is named and does not exist.
        if (dir != string.Empty && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        // UTF8Encoding(false) writes no byte-order mark.
        File.WriteAllLines(path, lines.ToArray(), new UTF8Encoding(false));
    }

    private List<string> ReadLines()
    {
        if (!File.Exists(path))
        {
            return new List<string>();
        }
        return new List<string>(File.ReadAllLines(path));
    }

    private static int FindSection(List<string> lines, string section)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            // The trimmed line must equal the bracketed name exactly, apart from case, so "[ Game
            // ]" does not match the section Game.
            if (string.Compare(lines[i].Trim(), "[" + section + "]", true) == 0)
            {
                return i;
            }
        }
        return -1;
    }

    private static int FindKey(List<string> lines, string section, string key)
    {
        int sec = FindSection(lines, section);
        if (sec < 0)
        {
            return -1;
        }
        for (int i = sec + 1; i < lines.Count; i++)
        {
            string line = lines[i].Trim();
            // The search stops at the next header, so a key of the same name in a later section is
            // not found.
            if (line.StartsWith("["))
            {
                break;
            }
            int eq = line.IndexOf('=');
            // eq > 0 skips lines without '=' and lines that begin with it.
            if (eq > 0 && string.Compare(line.Substring(0, eq).Trim(), key, true) == 0)
            {
                return i;
            }
        }
        return -1;
    }
}
