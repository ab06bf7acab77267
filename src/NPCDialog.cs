/*
 * Builds one NPC dialog entry from a row. Column 0 is the id, and column 1 is split on '|' with
 * empty pieces kept, so 'a||b' gives three lines.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NPCDialog
{
    [SerializeField]
    public string id;
    [SerializeField]
    public List<string> allDialogs;

    public void getData(object[] data)
    {
        id = data[0].ToString();
        string szDialogs = data[1].ToString();
        allDialogs = new List<string>();

        char[] cDli = new char[] { '|' };
        string[] szDialogArray = szDialogs.Split(cDli);
        foreach (string szDialog in szDialogArray)
        {
            allDialogs.Add(szDialog);
        }
    }
}
