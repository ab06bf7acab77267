/*
 * Parses one spreadsheet row by column index: 0 id, 1 task ranges, 2 NPC ids, 3 dialogue groups, 4
 * animation groups, 5 scene, 6 direction, 7 cooldown, 8 once-only flag, 9 award count, and 10 to
 * 12 the award talk, animation and item. Columns 1 to 4 are split on '/' into per-range entries,
 * which ChatDataManager splits further.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
[Serializable]
public class OneChatData
{
    public int id;
    public string scenename;
    public string changeDir;
    public string onceTrigger;
    public float CDTime;
    public int awardNum;
    public string talkStr;
    public string aniStr;
    public int itemID;
    public List<string> taskIdRanglst = new List<string>();
    public List<int> npcidlst = new List<int>();
    public List<string> dialogueIDlst = new List<string>();
    public List<string> anilst = new List<string>();

    public OneChatData()
    {
    }

    public void SetData(object[] data)
    {
        id = GameData.ReadInt(data[0]);
        // An id of 0 leaves every other field at its default, and callers then drop the row.
        if (id == 0)
        {
            return;
        }

        // An exception partway through leaves the fields and list entries filled before it in
        // place.
        try
        {
            // Empty pieces are kept so positions match dialogueIDlst and anilst. "1|5/8|9" gives
            // two ranges.
            string[] tmplist = data[1].ToString().Split('/');
            foreach (string tmp in tmplist)
            {
                taskIdRanglst.Add(tmp);
            }

            string[] tmpNpclist = data[2].ToString().Split('/');
            foreach (string tmp in tmpNpclist)
            {
                if (tmp != string.Empty)
                {
                    npcidlst.Add(int.Parse(tmp));
                }
            }

            string[] tmpDialoglist = data[3].ToString().Split('/');
            foreach (string tmp in tmpDialoglist)
            {
                dialogueIDlst.Add(tmp);
            }

            string[] tmpAnilist = data[4].ToString().Split('/');
            foreach (string tmp in tmpAnilist)
            {
                anilst.Add(tmp);
            }

            scenename = data[5].ToString();
            changeDir = data[6].ToString();
            string tmpStr = data[7].ToString();
            // An empty cell gives 0, which Chat treats as no cooldown.
            if (tmpStr != string.Empty)
            {
                CDTime = float.Parse(tmpStr);
            }
            else
            {
                CDTime = 0;
            }


            onceTrigger = data[8].ToString();
            awardNum = GameData.ReadInt(data[9]);

            talkStr = data[10].ToString();
            aniStr = data[11].ToString();
            itemID = GameData.ReadInt(data[12]);
        }
        catch
        {
            Debug.LogError("Error chat ID:" + id);
        }
    }
}
