/*
 * Parses one dialogue row: chatId from column 0, lines from column 1 and voice names from column
 * 2, each split on '|'. Empty lines are kept but empty voice names are dropped, so the two lists
 * can differ in length and their indices need not match.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OneDialogueInfo
{
     public int chatId;
     public List<string> contentlst=new List<string>();
     public List<string> voicelst = new List<string>();

     public OneDialogueInfo()
     {

     }

     public void SetData(object[] data)
    {
        chatId = GameData.ReadInt(data[0]);
        if (chatId == 0)
        {
            return;
        }
        
         string[] tmpcontentlist= data[1].ToString().Split('|');
         string[] tmpvoicelist = data[2].ToString().Split('|');

         foreach (string tmpstr in tmpcontentlist)
         {
             contentlst.Add(tmpstr);
         }

         foreach (string tmpstr in tmpvoicelist)
         {
             if (tmpstr != string.Empty)
             {
                 voicelst.Add(tmpstr);
             }
         }
    }
}
