/*
 * Loads tabular game data, one row per record, into Unity ScriptableObject tables for dialogs,
 * drops, effects, fight NPCs, teams, NPCs, items, maps, NPC sounds, NeiGong and realizations. Each
 * table's ReadData walks the DataTable rows and passes each row's ItemArray to a record's getData,
 * which reads columns by position with a running index and splits multi-valued cells on '|'.
 * ReadData drops rows whose key comes back as 0 or empty. Most tables also keep a private
 * Hashtable filled by Init from the list, so their Get methods return null until Init has run.
 * GameData supplies the converters, and ReadInt turns null or unconvertible cells into 0 instead
 * of throwing.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region NPCDialogData
/// <summary>
/// Holds every dialog row in table order, with no keyed lookup.
/// </summary>
[Serializable]
public class NPCDialogData : ScriptableObject
{
    [SerializeField]
    public List<NPCDialog> allDialogs = new List<NPCDialog>();
    /// <summary>
    /// Appends to allDialogs without clearing it, so a second call with the same table adds every
    /// row again. A row is skipped when its parsed id equals the empty string.
    /// </summary>
    public void ReadData( DataTable i_dtData )
    {
        for( int i = 0; i < i_dtData.Rows.Count; ++i )
        {
            DataRow dataRow = i_dtData.Rows[i];
            NPCDialog dialog = new NPCDialog();
            dialog.getData( dataRow.ItemArray );
            if ( dialog.id == string.Empty )
                continue;
            allDialogs.Add( dialog );
        }
    }
}
#endregion
#region DropData
/// <summary>
/// One weighted group in a drop: nRate is the group's chance and the list is the items it gives.
/// </summary>
[Serializable]
public class DropItemClassInfo
{
    public int nRate = 0;       // 掉落几率
    public List<DropItemInfo> arrDropItemInfo = new List<DropItemInfo>(); // 掉落物品
}

[Serializable]
public class DropItemInfo
{
    public int nItemID = 0; // 掉落物品ID
    public int nNum = 0;    // 掉落数量
}

[Serializable]
public class DropInfo
{
    public int nID          = 0;    // 掉落物ID
    public int nRate        = 0;    // 掉落比率
    public int nMinMoney    = 0;    // 最小掉落灵石
    public int nMaxMoney    = 0;    // 最大掉落灵石
    public List<DropItemClassInfo> arrDropItemClassInfo = new List<DropItemClassInfo>(); // 物品掉落几率

    /// <summary>
    /// Reads 4 scalar columns, then up to 5 groups of three columns each (rate, '|' item ids, '|'
    /// counts). For example a group written as 30, "101|102", "2|5" becomes one group with rate 30
    /// holding item 101 x2 and item 102 x5.
    /// </summary>
    public void getData(object[] data)
    {
        int n = 0;
        nID         = GameData.ReadInt(data[n++]);
        nRate       = GameData.ReadInt(data[n++]);
        nMinMoney   = GameData.ReadInt(data[n++]);
        nMaxMoney   = GameData.ReadInt(data[n++]);

        // At most 5 groups are read, so a row needs 4 + 15 columns for all of them. The first
        // group whose id or count cell is empty ends the loop, and groups after it are ignored.
        for ( int i = 0; i < 5; ++i )
        {
            DropItemClassInfo claInfo = new DropItemClassInfo();
            claInfo.nRate = GameData.ReadInt(data[n++]);
            string strID    = data[n++].ToString();
            string strNum   = data[n++].ToString();
            // All three cells of this group have already been consumed here, so breaking does not
            // upset the column index of anything read later.
            if ( strID.CompareTo( string.Empty ) == 0 || strNum.CompareTo( string.Empty ) == 0 )
                break;
            string[] arrID = strID.Split('|');
            string[] arrNum = strNum.Split('|');

            for ( int j = 0; j < arrID.Length; ++j )
            {
                // The first empty piece ends the group's item list, so a trailing '|' as in
                // "101|102|" still gives two items.
                if ( arrID[j] == string.Empty )
                    break;
                DropItemInfo itemInfo = new DropItemInfo();
                itemInfo.nItemID = GameData.ReadInt(arrID[j]);
                // Counts pair with ids by position, and an id without a count gets 1: ids
                // "101|102|103" with counts "2|5" give counts 2, 5 and 1.
                if ( j >= arrNum.Length )
                {
                    itemInfo.nNum = 1;
                }
                else
                {
                    itemInfo.nNum = GameData.ReadInt(arrNum[j]) ;
                }

                claInfo.arrDropItemInfo.Add( itemInfo );
            }
            // Groups with a rate of 0 or less, or with no items, are dropped after parsing. Their
            // columns are already read, so the next group still starts at the right column.
            if ( claInfo.nRate <= 0 )
                continue;
            if ( claInfo.arrDropItemInfo.Count == 0 )
                continue;
            arrDropItemClassInfo.Add( claInfo );
        }
    }

    // 有可能掉落东西
    public bool HasDropItem()
    {
        // Money counts only as a valid range: min 0 and max 50 returns true, but min 60 and max 50
        // falls through to the item-group check.
        if ( nRate <= 0 )
            return false;
        if ( nMinMoney >= 0 && nMaxMoney > 0 && nMinMoney <= nMaxMoney )
            return true;
        if ( arrDropItemClassInfo.Count > 0 )
            return true;
        return false;
    }
}

[Serializable]
public class DropData : ScriptableObject
{
    /// <summary>
    /// Serialized list of parsed rows; htDropInfo is the nID index that Init builds from it.
    /// </summary>
    public List<DropInfo> alldropInfos = new List<DropInfo>();
    Hashtable htDropInfo = new Hashtable();


    /// <summary>
    /// Appends without clearing; rows whose nID parses to 0 are left out.
    /// </summary>
    public void ReadData(DataTable i_dtData)
    {
        for( int i = 0; i < i_dtData.Rows.Count; ++i )
        {
            DataRow dataRow = i_dtData.Rows[i];
            DropInfo dropInfo = new DropInfo();
            dropInfo.getData( dataRow.ItemArray );
            if ( dropInfo.nID == 0 )
                continue;
            alldropInfos.Add( dropInfo );
        }
    }

    /// <summary>
    /// Hashtable.Add throws ArgumentException when two entries share an nID, and also when Init
    /// runs a second time on the same table.
    /// </summary>
    public void Init()
    {
        foreach ( DropInfo info in alldropInfos )
        {
            if ( info.nID == 0 )
                continue;
            htDropInfo.Add( info.nID, info );
        }
    }
    /// <summary>
    /// Returns null both for an unknown id and for any id if Init has not run yet.
    /// </summary>
    public DropInfo GetDropInfo( int i_nID )
    {
        if ( false == htDropInfo.Contains( i_nID ) )
            return null;
        DropInfo info = htDropInfo[i_nID] as DropInfo;
        return info;
    }
}
#endregion
#region RoleEffectData
/// <summary>
/// Keeps every row, with no key filter and no lookup table; callers scan allEffectData.
/// </summary>
[Serializable]
public class EffectData:ScriptableObject
{
    public List<RoleEffectInfo> allEffectData = new List<RoleEffectInfo>();

    public void ReadData(DataTable i_dtData)
    {
        for (int i = 0; i < i_dtData.Rows.Count; ++i)
        {
            DataRow dataRow = i_dtData.Rows[i];
            RoleEffectInfo roleEffect = new RoleEffectInfo();
            roleEffect.getData(dataRow.ItemArray);
            // Rows are added even when their prefab name is empty.
            allEffectData.Add(roleEffect);
        }
    }
}

/// <summary>
/// Effects and sounds for one prefab, where flags[i] belongs to effects[i].
/// </summary>
[Serializable]
public class RoleEffectInfo
{
    [SerializeField]
    public string prefabName;
    [SerializeField]
    public List<string> effects;
    [SerializeField]
    public List<bool>   flags;//用于标记数组内部元素是否属于普通攻击特效,随机特效,连击特效,被击特效等
    [SerializeField]
    public List<string> sounds;

    /// <summary>
    /// Column 0 is the prefab name, column 1 the '|' effect names and column 2 the '|' sound names.
    /// </summary>
    public void getData(object[] data)
    {
        prefabName = data[0].ToString();

        effects = new List<string>();
        string efs = data[1].ToString();
        char[] seps = { '|' };
        string[] ef = efs.Split(seps);
        // Empty pieces are skipped rather than ending the list, so "a||b" gives a and b.
        foreach (string it in ef)
        {
            if (it != string.Empty)
            {
                effects.Add(it);
            }
        }

        sounds = new List<string>();
        string psounds = data[2].ToString();
        string[] sds = psounds.Split(seps);
        foreach (string it in sds)
        {
            if (it != string.Empty)
            {
                sounds.Add(it);
            }
        }

        // Builds flags to the same length as effects, all false, so an index into effects is
        // always valid in flags right after parsing.
        flags = new List<bool>();
        for (int i = 0; i < effects.Count; ++i)
        {
            flags.Add(false);
        }
    }
}
#endregion
#region FightNPCData
/// <summary>
/// One attribute value; key is the attribute's 1-based column position taken from the row.
/// </summary>
[Serializable]
public class FightAtt
{
    public int key = 0;
    public int attValue = 0;
}

/// <summary>
/// Fight stats for one character; the two id lists and arrAttribute are filled by getData.
/// </summary>
[Serializable]
public class FightCharacter
{
    public int nID = 0;
    public string szName;
    public FightCharacterType eType;
    public TeamFlag eTeam;
    public TeamFlag eFightTeam;
    public int nAI = 0;
    public int nExp = 0;
    public List<int> arrWuGongID = new List<int>();
    public List<int> arrNeiGongID = new List<int>();
    public bool bDisappear = false;
    public List<FightAtt> arrAttribute = new List<FightAtt>();

    /// <summary>
    /// Reads 10 leading columns (id, name, type, team, fight team, AI, exp, WuGong ids, NeiGong
    /// ids, disappear flag), then treats the columns after them as attribute values. The two id
    /// lists are appended to without clearing, while arrAttribute is cleared first.
    /// </summary>
    public void getData(object[] data)
    {
        int n = 0;
        nID             = GameData.ReadInt(data[n++]);
        szName          = data[n++].ToString();
        eType           = (FightCharacterType)GameData.ReadInt(data[n++]);
        eTeam           = (TeamFlag)GameData.ReadInt(data[n++]);
        eFightTeam      = (TeamFlag)GameData.ReadInt(data[n++]);
        nAI             = GameData.ReadInt(data[n++]);
        nExp            = GameData.ReadInt(data[n++]);
        string strWuGongID = data[n++].ToString();
        string[] arrWuGongs = strWuGongID.Split('|');
        // The first empty piece ends the list, so "" gives no ids and "3|4|" gives 3 and 4.
        for ( int i = 0; i < arrWuGongs.Length; ++i )
        {
            if ( arrWuGongs[i] == string.Empty )
                break;
            int nWuGongID = GameData.ReadInt( arrWuGongs[i] );
            arrWuGongID.Add( nWuGongID );
        }
        string strNeiGongID = data[n++].ToString();
        string[] arrNeiGongs = strNeiGongID.Split('|');
        for ( int i = 0; i < arrNeiGongs.Length; ++i )
        {
            if ( arrNeiGongs[i] == string.Empty )
                break;
            int nNeiGongID = GameData.ReadInt( arrNeiGongs[i] );
            arrNeiGongID.Add( nNeiGongID );
        }
        // Only a cell that reads as 1 sets the flag; 0, 2 or an unreadable value all give false.
        bDisappear      = GameData.ReadInt(data[n++]) == 1;

        int k = 0;
        // Caps attributes at 45. A 60-column row has n = 10, so kEnd = min(45, 50) = 45 and
        // columns 10 to 54 are read; a 30-column row gives 20 attributes.
        int kEnd = Mathf.Min(45, data.Length - n);
        // 属性值读取
        arrAttribute.Clear();
        for (int i = k; i < kEnd; ++i)
        {
            // A null cell ends reading, and only the attributes before it are kept.
            if (data[n + i ] == null)
                return;
            int attValue = GameData.ReadInt(data[n + i]);
            FightAtt att = new FightAtt();
            // key是属性枚举最大值抽离出来，为1,2,..
            att.key = i + 1;
            att.attValue = attValue;
            arrAttribute.Add(att);
        }
    }

    /// <summary>
    /// Returns the live list, so changes made by a caller show up in this character.
    /// </summary>
    public List<FightAtt> GetAttributeList()
    {
        return arrAttribute;
    }

    /// <summary>
    /// Linear search by key. A missing key returns 0, so an absent attribute looks the same as one
    /// stored as 0.
    /// </summary>
    public int GetAttributeValue( int i_nType )
    {
        foreach ( FightAtt i in arrAttribute )
        {
            if ( i.key == i_nType )
            {
                return i.attValue;
            }
        }
        return 0;
    }
}

[Serializable]
public class FightNPCData : ScriptableObject
{
    /// <summary>
    /// Serialized rows; htFightCharacter is the nID index that Init builds.
    /// </summary>
    public List<FightCharacter> allFightNPCs = new List<FightCharacter>();
	private Hashtable htFightCharacter = new Hashtable();
    public void ReadData( DataTable i_dtData )
    {
        for( int i = 0; i < i_dtData.Rows.Count; ++i )
        {
            DataRow dataRow = i_dtData.Rows[i];
            FightCharacter fightCharacter = new FightCharacter();
            fightCharacter.getData( dataRow.ItemArray );
            if ( fightCharacter.nID == 0 )
                continue;
            allFightNPCs.Add( fightCharacter );
        }
    }
	/// <summary>
	/// Hashtable.Add throws on a repeated nID and on a second Init call.
	/// </summary>
	public void Init()
    {
		foreach ( FightCharacter data in allFightNPCs )
        {
            if ( data.nID == 0 )
                continue;
			htFightCharacter.Add( data.nID , data );
        }
    }
	
    /// <summary>
    /// Returns null for unknown ids and before Init.
    /// </summary>
    public FightCharacter GetFightCharacter(int i_nID)
    {
		if ( htFightCharacter.Contains( i_nID ) == false )
            return null;
		FightCharacter data = htFightCharacter[i_nID] as FightCharacter;
        return data;
    }

}
#endregion
#region FightTeamData
/// <summary>
/// One NPC entry of a team: which NPC and how many of it.
/// </summary>
[Serializable]
public class TeamNPC
{
    public int nNPCID = 0;
    public int nCount = 0;
}
[Serializable]
public class FightTeamInfo
{
    /// <summary>
    /// Team id, display name, boss NPC id, and member entries read as pairs from the rest of the
    /// row.
    /// </summary>
    public int nID = 0;
    public string szName;
    public int nBossID = 0;
    public List<TeamNPC> allTeamNPCs = new List<TeamNPC>();
    public void getData(object[] data)
    {
        int n = 0;
        nID         = GameData.ReadInt(data[n++]);
        szName      = data[n++].ToString();
        nBossID     = GameData.ReadInt(data[n++]);

        // After the 3 header columns the row is read as (NPC id, count) pairs, at most 20 of them.
        // A 10-column row gives (10 - 3) / 2 = 3 pairs; a 50-column row is capped at 20.
        int max = Mathf.Min((data.Length - 3) / 2, 20);

        // 队伍属性值读取
        allTeamNPCs.Clear();
        for (int i = 0; i < max; ++i)
        {
            // A null or empty id cell ends the member list.
            if (data[n + 2 * i] == null || data[n + 2 * i].ToString() == string.Empty)
                return;

            TeamNPC arrTeamNpc = new TeamNPC();
            arrTeamNpc.nNPCID = GameData.ReadInt(data[n + 2 * i]);
            // An id that reads as 0 also ends the list, which covers text ReadInt cannot convert.
            if (arrTeamNpc.nNPCID == 0)
                return;

            arrTeamNpc.nCount = GameData.ReadInt(data[n + 2 * i + 1]);
            allTeamNPCs.Add(arrTeamNpc);
        }
    }
}

[Serializable]
public class FightTeamData : ScriptableObject
{
    [SerializeField]
    public List<FightTeamInfo> allFightTeams = new List<FightTeamInfo>();
	private Hashtable htTeam = new Hashtable();
    public void ReadData( DataTable i_dtData )
    {
        for( int i = 0; i < i_dtData.Rows.Count; ++i )
        {
            DataRow dataRow = i_dtData.Rows[i];
            FightTeamInfo fightNpc = new FightTeamInfo();
            fightNpc.getData( dataRow.ItemArray );
            if ( fightNpc.nID == 0 )
                continue;
            allFightTeams.Add( fightNpc );
        }
    }
    
	/// <summary>
	/// Checks Contains before adding, so the first team with a given id wins and later duplicates
	/// are ignored. A second Init call does not throw either.
	/// </summary>
	public void Init()
    {
		foreach ( FightTeamInfo info in allFightTeams )
        {
			if ( htTeam.Contains( info.nID ) == false )
				htTeam.Add( info.nID , info );
        }
    }

	/// <summary>
	/// Returns null for unknown ids and before Init.
	/// </summary>
	public FightTeamInfo	GetTeamInfo( int i_nID )
	{
		if ( htTeam.Contains( i_nID ) == false )
			return null;
		return htTeam[i_nID] as FightTeamInfo;
	}
}
#endregion

/// <summary>
/// Static converters the getData methods share, so that one bad cell does not abort a whole table
/// load.
/// </summary>
public class GameData
{
    #region init gameData
    /// <summary>
    /// Convert.ToInt32 parses numeric text and rounds floating values to the nearest integer, with
    /// halves going to the even one. Empty or non-numeric text throws; the message is logged and 0
    /// is returned, so bad input and a real 0 look alike.
    /// </summary>
    public static int ReadInt(object data)
    {
		if ( data == null )
			return 0;
        int n = 0;
		try 
		{
			n = Convert.ToInt32(data);
		}
		catch( System.Exception  e )
		{
			Debug.Log( e.Message );
			return 0;
		}
        return n;
    }
    /// <summary>
    /// Parses the text form with float.TryParse under the current culture and returns 0 on null or
    /// on text that does not parse.
    /// </summary>
    public static float ReadFloat(object data)
    {
        if (data == null)
            return 0.0f;
        float n;

        if (float.TryParse(data.ToString(), out n))
        {
            return n;
        }
        else
        {
            return 0.0f;
        }
    }
    /// <summary>
    /// The data must not be null, since ToString is called on it directly. Empty pieces are
    /// dropped, so "a||b" gives two entries.
    /// </summary>
    public static List<string> ReadStringList(object data, char[] deli)
    {
        List<string> strList = new List<string>();
        string str = data.ToString();
        string[] arrayStr = str.Split(deli);
        foreach (string it in arrayStr)
        {
            if (it != string.Empty)
            {
                strList.Add(it);
            }
        }
        return strList;
    }
    /// <summary>
    /// Unlike ReadInt, a non-numeric piece is not caught here, and the exception reaches the
    /// caller.
    /// </summary>
    public static List<int> ReadIntList(object data, char[] deli)
    {
        List<int> intList = new List<int>();
        string str = data.ToString();
        string[] arrayStr = str.Split(deli);;
        foreach (string it in arrayStr)
        {
            if (it != string.Empty)
            {
                intList.Add(Convert.ToInt32(it));
            }
        }
        return intList;
    }
    /// <summary>
    /// The first character is a quality flag that is removed and replaced by a color tag closed
    /// with "[-]", so "Gsword" becomes "[96ff00]sword[-]". An unknown flag keeps the whole name,
    /// first character included. An empty name is returned unchanged, and a null name is not
    /// accepted because Substring would be called on it.
    /// </summary>
    public static string GetItemName(string name)
    {
        if (name == string.Empty)
            return name;
        string strFlag = name.Substring(0, 1);
        string strName = name.Substring(1, name.Length - 1);
        string strColor = string.Empty;
        if ( strFlag == "G" ) //绿
            strColor = "[96ff00]" + strName + "[-]";
        else if (strFlag == "B") // 蓝
            strColor = "[00DEFF]" + strName + "[-]";
        else if (strFlag == "Z") // 紫色
            strColor = "[9933fa]" + strName + "[-]";
        else if (strFlag == "C") 
            strColor = "[ff8000]" + strName + "[-]";
		else
            strColor = "[ffffff]" + name + "[-]"; // 其他颜色
        return strColor;
    }
    #endregion
}
#region GameNPCData
[Serializable]
public class NPCInfo
{
    /// <summary>
    /// Static NPC definition read from one row of 17 columns.
    /// </summary>
    public int nID = 0;
    public string szName;
    public string szTips; // tooltip
    public string szResource;
    public NPCType eType;
    /// <summary>
    ///  对话数据
    /// </summary>
    public int nDialogID = 0;
    /// <summary>
    /// Item ids this NPC sells, read from one '|' cell.
    /// </summary>
    public List<int> arrItems = new List<int>();
    public SexType eSexType;
    public string szIcon;
    public bool bFootParticle = false;
    /// <summary>
    /// 默认武器
    /// </summary>
    public int nDefaultWeapon = 0;
    /// <summary>
    /// Fixed at 6 slots; this length sets how many trailing columns getData reads.
    /// </summary>
    public int[] arrDefaultEquipID = new int[6];
    
	/// <summary>
	/// Needs at least 17 columns: 6 scalar columns, the sell list, sex, icon, foot particle flag,
	/// default weapon and 6 equip ids. A shorter ItemArray throws IndexOutOfRangeException on the
	/// first missing column.
	/// </summary>
	public void getData(object[] data)
    {
        int n = 0;
        nID         = GameData.ReadInt(data[n++]);
        szName      = data[n++].ToString();
        szTips      = data[n++].ToString();
        szResource  = data[n++].ToString();
        eType       = (NPCType)GameData.ReadInt(data[n++]);
        nDialogID   = GameData.ReadInt(data[n++]);
        arrItems.Clear();
        string strSellItem = data[n++].ToString();
        if (strSellItem != null)
        {
            string[] arrSellItem = strSellItem.Split('|');
            // The first empty piece ends the list, so an empty cell leaves arrItems empty.
            foreach (string itemID in arrSellItem)
            {
                if (itemID == string.Empty)
                    break;
                int nItemID = GameData.ReadInt(itemID);
                arrItems.Add(nItemID);
            }
        }
        eSexType    = (SexType)GameData.ReadInt(data[n++]);
        szIcon      = data[n++].ToString();
        // Only 1 turns the foot particle on.
        bFootParticle = GameData.ReadInt(data[n++]) == 1;
        nDefaultWeapon = GameData.ReadInt(data[n++]);
        // Reads 6 consecutive columns into the fixed slots, in slot order.
        for (int i = 0; i < arrDefaultEquipID.Length; ++i)
        {
            arrDefaultEquipID[i] = GameData.ReadInt(data[n++]);
        }
    }
}

[Serializable]
public class GameNPCData : ScriptableObject
{
    /// <summary>
    /// Serialized rows; htNPCs is the nID index built by Init.
    /// </summary>
    public List<NPCInfo> allNPCs = new List<NPCInfo>();
	private Hashtable htNPCs = new Hashtable();
    public void ReadData( DataTable i_dtData )
    {
        for( int i = 0; i < i_dtData.Rows.Count; ++i )
        {
            DataRow dataRow = i_dtData.Rows[i];
            NPCInfo npcInfo = new NPCInfo();
            npcInfo.getData( dataRow.ItemArray );
            if ( npcInfo.nID == 0 )
                continue;
            allNPCs.Add( npcInfo );
        }
    }

    /// <summary>
    /// Unlike the other Init methods, no id filter runs here. Ids of 0 are already removed by
    /// ReadData, but a repeated nID, or a second call, makes Hashtable.Add throw.
    /// </summary>
    public void Init()
    {
        foreach (NPCInfo npc in allNPCs )
        {
			htNPCs.Add( npc.nID , npc );
        }
    }

	/// <summary>
	/// Returns null for unknown ids and before Init.
	/// </summary>
	public NPCInfo GetNPCInfo(int i_nID)
    {
		if ( htNPCs.Contains( i_nID ) == false )
            return null;
		return htNPCs[i_nID] as NPCInfo;
    }
}
#endregion
#region ItemData
/// <summary>
/// Price an item sells for at one specific NPC, used in place of the item's default nSellPrice.
/// </summary>
[Serializable]
public class NpcItemSellPrice
{
	public int nNpcID = 0;		// NPC的ID
	public int nSellPrice = 0;  // NPC对应的价格
}

[Serializable]
public class AttributeAddInfo
{
    /// <summary>
    /// An entry whose type is AT_NULL is never stored by ItemInfo.getData.
    /// </summary>
    public AttributeType eAttrType = AttributeType.AT_NULL; // 属性类型
    public int nAttrValue = 0;
}
/// <summary>
/// Static item definition read from one row of 23 columns.
/// </summary>
[Serializable]
public class ItemInfo
{
	public ItemType		eType = ItemType.Equip;
	public int 			nID = 0;
	public string		szName = string.Empty;
	public string		szIcon = string.Empty;
	public string		szTips = string.Empty;
	public string		szResource = string.Empty;
	public int			nBuyPrice = 0;
	public int			nSellPrice = 0;
	public List<NpcItemSellPrice>	arrNpcItemSellPrice = new List<NpcItemSellPrice>();
	public int			nCDTime = 0;			// 冷却时间
	public int			nRelive = 0;			// 重生时间
	public List<AttributeAddInfo> arrAttribute = new List<AttributeAddInfo>(); // 属性
	public int			nWuGongID = 0;		    // 武功ID
	public int			nSkillID = 0;		    // 消耗技能ID
	public int			nNeiGongID = 0;		    // 内功ID
	public List<int> arrBuffID = new List<int>();      // buffid
	public SexType		eSexType;   // 可携带的性别
    public BodyPart     eBodyPart = BodyPart.WuQi;
    public int          nActorID =0;            // 要换装的actorid
    public int          nMallPrice = 0;         // 商城出售价
    public int          nUseLevel = 0;          // 使用等级
    /// <summary>
    /// Reads 23 columns in this order: id, type, name, icon, tips, resource, buy, sell, NPC ids,
    /// NPC prices, CD, relive, attribute types, attribute values, WuGong, skill, NeiGong, buff ids,
    /// sex, body part, actor, mall price, use level.
    /// </summary>
    public void getData(object[] data)
    {
        int nData = 0;
        nID                 = GameData.ReadInt(data[nData++]);
        eType               = (ItemType)GameData.ReadInt(data[nData++]);
        szName              = data[nData++].ToString();
        szIcon              = data[nData++].ToString();
        szTips              = data[nData++].ToString();
        szResource          = data[nData++].ToString();
        nBuyPrice           = GameData.ReadInt(data[nData++]);
        nSellPrice          = GameData.ReadInt(data[nData++]);
        string strNpcID     = data[nData++].ToString();
        string strNpcPrice  = data[nData++].ToString();
        string[] arrStrNpcID    = strNpcID.Split('|');
        string[] arrStrNpcPrice = strNpcPrice.Split('|');
        // NPC ids and prices pair by position up to the shorter list: ids "5|7" with prices "100"
        // give only NPC 5 at 100.
        int nMax = Mathf.Min(arrStrNpcID.Length, arrStrNpcPrice.Length);
        for (int i = 0; i < nMax; ++i)
        {
            // An empty piece on either side ends the pairing.
            if (arrStrNpcID[i] == string.Empty || arrStrNpcPrice[i] == string.Empty)
                break;
            NpcItemSellPrice npcSellPrice = new NpcItemSellPrice();
            npcSellPrice.nNpcID = GameData.ReadInt(arrStrNpcID[i]);
            npcSellPrice.nSellPrice = GameData.ReadInt(arrStrNpcPrice[i]);

            arrNpcItemSellPrice.Add(npcSellPrice);
        }
        nCDTime             = GameData.ReadInt(data[nData++]);
        nRelive             = GameData.ReadInt(data[nData++]);
        string strAttType    = data[nData++].ToString();
        string strAttValue   = data[nData++].ToString();
        string[] arrStrAttType = strAttType.Split('|');
        string[] arrStrAttValue = strAttValue.Split('|');
        // Attribute types and values pair the same way, up to the shorter list.
        nMax = Mathf.Min(arrStrAttType.Length, arrStrAttValue.Length);
        for (int i = 0; i < nMax; ++i)
        {
            if (arrStrAttType[i] == string.Empty || arrStrAttValue[i] == string.Empty)
                break;
            AttributeAddInfo	att = new AttributeAddInfo();
            att.eAttrType = (AttributeType)GameData.ReadInt(arrStrAttType[i]);
            att.nAttrValue = GameData.ReadInt(arrStrAttValue[i]);
            // An AT_NULL entry is skipped without ending the loop, so the pairs after it are still
            // read.
            if (att.eAttrType == AttributeType.AT_NULL)
                continue;
            arrAttribute.Add( att );
        }
        nWuGongID = GameData.ReadInt(data[nData++]);
        nSkillID = GameData.ReadInt(data[nData++]);
        nNeiGongID = GameData.ReadInt(data[nData++]);
        string strBuffID = data[nData++].ToString();
        string[] arrBuffs = strBuffID.Split('|');
        for ( int i = 0; i < arrBuffs.Length; ++i )
        {
            // The first empty piece ends the buff list.
            if ( arrBuffs[i] == string.Empty )
                break;
            arrBuffID.Add( GameData.ReadInt( arrBuffs[i] ) );
        }

        eSexType = (SexType)GameData.ReadInt(data[nData++]);
        eBodyPart = (BodyPart)GameData.ReadInt(data[nData++]);
        nActorID        = GameData.ReadInt( data[nData++]);
        nMallPrice      = GameData.ReadInt( data[nData++] );
        nUseLevel       = GameData.ReadInt( data[nData++] );
    }

	/// <summary>
	/// 得到出售给NPC的价格
	/// </summary>
	/// <param name="nShopNpcID"></param>
	/// <returns></returns>
	public int	GetRealSellPrice( int nShopNpcID )
	{
        foreach (NpcItemSellPrice npcItemPrice in arrNpcItemSellPrice)
        {
            if (npcItemPrice.nNpcID == nShopNpcID)
            {
                return npcItemPrice.nSellPrice;
            }
        }
		return nSellPrice;
	}

    // 物品属性信息
    public string GetEquipAttributeInfo()
    {
        if ((eType != ItemType.Equip) && (eType != ItemType.Clothing))
            return string.Empty;

        string strInfo = string.Empty;
        foreach(int it in arrBuffID)
        {
            BuffInfo buff = Main.dataMgr.buffData.GetBuffInfo(it);
            if ( buff != null )
            {
                if ( buff.eType1 != BuffType1.Equip )
                    continue;
                if (buff.eType2 == BuffType2.ChangeAttr )
                {
                    // A Constant buff is shown as the localized "GameTip-Add" text, the value and
                    // the localized attribute name, so a value of 15 shows as the add text, then
                    // 15, then the name. A negative value gets no prefix and shows its own minus
                    // sign.
                    if ( buff.eActionType == BuffActionType.Constant )
                    {
                        if ( buff.nConstantValue > 0 )
                        {
                            strInfo +=  Localization.Localize( "GameTip-Add" );
                        }
                        strInfo += buff.nConstantValue.ToString();
                        strInfo += Localization.Localize( AttributeController.GetAttributeName( buff.eAttributeType ) );
                        strInfo += "\n";
                     }
                    else if ( buff.eActionType == BuffActionType.AttributePercent )
                    {
                        // A percent buff is shown as a number only when it scales the attribute it
                        // changes, as in the add text, 10, % and the name. When it reads from a
                        // different attribute, the buff's own tips text is used.
                        if ( buff.eAttributeType == buff.eSrcAttributeType )
                        {
                            if (buff.nSrcAttributePercent > 0)
                            {
                                strInfo += Localization.Localize("GameTip-Add");
                            }
                            strInfo += buff.nSrcAttributePercent.ToString();
                            strInfo += "%";
                            strInfo += Localization.Localize( AttributeController.GetAttributeName( buff.eAttributeType ) );
                            strInfo += "\n";
                        }
                        else
                        {
                            strInfo += buff.szTips;
                            strInfo += "\n";
                        }
                    }
                }
                else
                {
                    // Buffs that do not change attributes show their tips text; ChangeAttr buffs
                    // with any other action type add nothing.
                    strInfo += buff.szTips;
                    strInfo += "\n";
                }
            }
        }
        return strInfo;
    }
}
[Serializable]
public class ItemData : ScriptableObject
{
    /// <summary>
    /// Serialized rows; htItemInfo is the nID index built by Init.
    /// </summary>
    public List<ItemInfo> allItems = new List<ItemInfo>();
	private Hashtable htItemInfo = new Hashtable();
    public void ReadData(DataTable i_dtData)
    {
        for (int i = 0; i < i_dtData.Rows.Count; ++i)
        {
            DataRow dataRow = i_dtData.Rows[i];
            ItemInfo itemInfo = new ItemInfo();
            itemInfo.getData(dataRow.ItemArray);
            if (itemInfo.nID == 0)
                continue;
            allItems.Add(itemInfo);
        }
    }
    
	/// <summary>
	/// Skips ids already present, so the first item with a given id wins and calling Init again
	/// does not throw.
	/// </summary>
	public void Init()
    {
        foreach (ItemInfo info in allItems)
        {
            if (htItemInfo.Contains(info.nID))
                continue;
            htItemInfo.Add(info.nID, info);
        }
    }
	/// <summary>
	/// Returns null for unknown ids and before Init.
	/// </summary>
	public ItemInfo GetItemInfo(int i_nID)
	{
		if ( htItemInfo.Contains( i_nID ) )
        	return htItemInfo[i_nID] as ItemInfo;
		return null;
	}
}
#endregion
#region MapMgr
/// <summary>
/// Scene entry keyed by scene name, holding the id paired with it and a display name.
/// </summary>
[Serializable]
public class MapInfo
{
    public string strName = string.Empty;
	public int 	  nKeyID = 0; //场景对应的同屏id
    public string strDisplayName = string.Empty;
    /// <summary>
    /// Reads three columns: name, key id and display name.
    /// </summary>
    public void getData(object[] data)
    {
        int n = 0;
        strName       = data[n++].ToString();
		nKeyID 		  = GameData.ReadInt( data[n++] );
        strDisplayName = data[n++].ToString();
    }
}
[Serializable]
public class MapData:ScriptableObject
{
    public List<MapInfo> allMapInfos = new List<MapInfo>();
	private Hashtable htMapInfo = new Hashtable();
    public void ReadData(DataTable i_dtData)
    {
        for (int i = 0; i < i_dtData.Rows.Count; ++i)
        {
            DataRow dataRow = i_dtData.Rows[i];
            MapInfo mapInfo = new MapInfo();
            mapInfo.getData(dataRow.ItemArray);
            // Rows with an empty name are left out, since the name is the lookup key.
            if (mapInfo.strName.CompareTo(string.Empty) == 0)
                continue;
            allMapInfos.Add(mapInfo);
        }
    }

	/// <summary>
	/// Hashtable.Add throws on a repeated name and on a second Init call.
	/// </summary>
	public void Init()
    {
		foreach ( MapInfo info in allMapInfos )
        {
            if ( info.strName.CompareTo( string.Empty ) == 0 )
                continue;
			htMapInfo.Add( info.strName , info );
        }
    }
	/// <summary>
	/// Lookup is by exact, case-sensitive name and returns null before Init.
	/// </summary>
	public MapInfo GetMapInfo( string i_strName )
	{
		if ( htMapInfo.Contains( i_strName ) == false )
			return null;
		MapInfo info = htMapInfo[i_strName] as MapInfo;
		return info;
	}
}
#endregion
#region NpcSoundData
/// <summary>
/// Sound names for one resource id.
/// </summary>
[Serializable]
public class NPCSound
{
    public string strResourceID;
    public string strName;
    public string strDaiJiSound;
    public float fDaiJiSoundIntervalTime = 0;
    public string strBeAttackedSound;
    public int nBeAttackedRate = 0; // 被攻击比例 1 ~ 100
    public string strDeathSound;
    public string strRunSound;
    public string strWalkSound;
    public string strJiFeiSound;
    public string strTiaoQiSound;
    public string strTiaoLuoSound;
    /// <summary>
    /// Reads 12 columns in a fixed order. Only the idle interval is a float and only the hit rate
    /// is an int; the other columns are kept as text.
    /// </summary>
    public void getData(object[] data)
    {
        int n = 0;
        strResourceID   = data[n++].ToString();
        strName        = data[n++].ToString();
        strDaiJiSound   = data[n++].ToString();
        fDaiJiSoundIntervalTime = GameData.ReadFloat(data[n++]);
        strBeAttackedSound = data[n++].ToString();
        nBeAttackedRate = GameData.ReadInt(data[n++]);
        strDeathSound = data[n++].ToString();
        strRunSound = data[n++].ToString();
        strWalkSound = data[n++].ToString();
        strJiFeiSound = data[n++].ToString();
        strTiaoQiSound = data[n++].ToString();
        strTiaoLuoSound = data[n++].ToString();
    }
}
/// <summary>
/// Sound table keyed by resource id string.
/// </summary>
[Serializable]
public class NPCSoundData:ScriptableObject
{
    public List<NPCSound> allNPCSounds = new List<NPCSound>();
	private Hashtable htNPCSound = new Hashtable();
    public void ReadData(DataTable i_dtData)
    {
        for (int i = 0; i < i_dtData.Rows.Count; ++i)
        {
            DataRow dataRow = i_dtData.Rows[i];
            NPCSound npcSound = new NPCSound();
            npcSound.getData(dataRow.ItemArray);
            // Rows with no resource id are left out, since that id is the lookup key.
            if (npcSound.strResourceID == null ||
                npcSound.strResourceID.CompareTo(string.Empty) == 0)
                continue;
            allNPCSounds.Add(npcSound);
        }
    }

	/// <summary>
	/// Hashtable.Add throws on a repeated resource id and on a second Init call.
	/// </summary>
	public void Init()
    {
		foreach ( NPCSound data in allNPCSounds )
        {
			if ( data.strResourceID == null || data.strResourceID.CompareTo( string.Empty ) == 0 )
                continue;
			htNPCSound.Add( data.strResourceID , data );
        }
    }

	/// <summary>
	/// Returns null for unknown ids and before Init.
	/// </summary>
	public NPCSound GetNPCSound(string i_strResourceID)
    {
		if ( htNPCSound.Contains( i_strResourceID ) == false )
            return null;
		NPCSound npc = htNPCSound[i_strResourceID] as NPCSound;
        return npc;
    }
}
#endregion
#region NeiGongData
[Serializable]
public class NeiGongInfo
{
    public int nID = 0;
    public NeiGongType eType;
    public string szName = string.Empty;
    public string szTips = string.Empty;
    public string szParticle = string.Empty;
    public string szIcon = string.Empty;
    public List<int> buffList = new List<int>();
    /// <summary>
    /// Column order is id, name, tips, type, particle, icon, buff ids. Type comes after tips here,
    /// unlike the other records.
    /// </summary>
    public void getData(object[] data)
    {
        int n = 0;
        nID         = GameData.ReadInt(data[n++]);
        szName      = data[n++].ToString();
        szTips      = data[n++].ToString();
        eType       = (NeiGongType)GameData.ReadInt(data[n++]);
        szParticle  = data[n++].ToString();
        szIcon      = data[n++].ToString();
        string allBuff = data[n++].ToString();
        string[] allBuf = allBuff.Split('|');
        // Empty pieces are skipped rather than ending the list, so "3||4" gives 3 and 4.
        foreach ( string it in allBuf )
        {
            if ( it.CompareTo( string.Empty ) == 0 )
                continue;
            buffList.Add( GameData.ReadInt( it ) );
        }
    }
}
[Serializable]
public class NeiGongData : ScriptableObject
{
    [SerializeField]
    public List<NeiGongInfo> allNeiGong = new List<NeiGongInfo>();
	private Hashtable htNeiGong = new Hashtable();
    public void ReadData( DataTable i_dtData )
    {
        for( int i = 0; i < i_dtData.Rows.Count; ++i )
        {
            DataRow dataRow = i_dtData.Rows[i];
            NeiGongInfo neigong = new NeiGongInfo();
            neigong.getData( dataRow.ItemArray );
			if ( neigong.nID == 0 )
                continue;
            allNeiGong.Add( neigong );
        }
    }

	/// <summary>
	/// No filter runs here; a repeated nID, or a second call, makes Hashtable.Add throw.
	/// </summary>
	public void Init()
    {
        foreach ( NeiGongInfo nei in allNeiGong )
        {
			htNeiGong.Add( nei.nID ,  nei );
        }
    }
	/// <summary>
	/// Returns null for unknown ids and before Init.
	/// </summary>
	public NeiGongInfo GetNeiGongInfo(int i_nID)
    {
		if ( htNeiGong.Contains( i_nID ) == false )
            return null;
		NeiGongInfo nei = htNeiGong[i_nID] as NeiGongInfo;
        return nei;
    }
}
#endregion
#region RealizeSkillData
/// <summary>
/// One possible target skill of a realization and its ratio, both read as ints.
/// </summary>
[Serializable]
public class SkillRatio
{
    public int nSkillID       = 0;
    public int nRatio           = 0;
}
// 技能数据
public class RealizeSkillInfo
{
    /// <summary>
    /// Result entry from GetDestSkill, holding the skill id, the ratio and the name taken from the
    /// skill table.
    /// </summary>
    public int nSkillID       = 0;
    public string strSkillName;
    public int nRatio           = 0;
}

[Serializable]
public class RealizationInfo
{
    
    /// <summary>
    /// Item id that starts the realization; rows where it reads as 0 are dropped by ReadData.
    /// </summary>
    public int nItemID          = 0;
    public List<int> srcSkillList = new List<int>();
    public List<SkillRatio> destSkillList = new List<SkillRatio>();
    /// <summary>
    /// Column 0 is the item id, column 1 the '|' source skill ids, and columns 2 and 3 the target
    /// ids and ratios paired by position.
    /// </summary>
    public void getData(object[] data)
    {
        nItemID       = GameData.ReadInt( data[0] );

        string strSrcID = data[1].ToString();
        string[] arrSrcSrcID = strSrcID.Split( '|' );
        foreach ( string it in arrSrcSrcID )
        {
            // The first empty source piece ends the source list.
            if ( it == string.Empty )
                break;
            int n = GameData.ReadInt( it );
            srcSkillList.Add( n );
        }

        string strDestSkillID = data[2].ToString();
        string[] arrDestSkillID = strDestSkillID.Split( '|' );
        string strDestSkillRatio = data[3].ToString();
        string[] arrDestSkillRatio = strDestSkillRatio.Split( '|' );
        for ( int i = 0; i < arrDestSkillID.Length; ++i )
        {
            // Target ids beyond the ratio count are dropped: ids "7|8|9" with ratios "50|50" give
            // two targets.
            if (i >= arrDestSkillRatio.Length)
                break;
            SkillRatio destSkill = new SkillRatio();
            destSkill.nSkillID = GameData.ReadInt( arrDestSkillID[i] );
            destSkill.nRatio = GameData.ReadInt(arrDestSkillRatio[i] );
            destSkillList.Add(destSkill);
        }

    }

}

/// <summary>
/// Realization rules kept only as a list; lookups scan it in table order.
/// </summary>
[Serializable]
public class RealizationData : ScriptableObject
{
    public List<RealizationInfo> allRealizations = new List<RealizationInfo>();
	public void ReadData( DataTable i_dtData )
    {
        for( int i = 0; i < i_dtData.Rows.Count; ++i )
        {
            DataRow dataRow = i_dtData.Rows[i];
            RealizationInfo realizationInfo = new RealizationInfo();
            realizationInfo.getData( dataRow.ItemArray );
            if ( realizationInfo.nItemID == 0 )
                continue;
            allRealizations.Add( realizationInfo );
        }
    }

    // 根据源技能和道具的ID,输出目标技能和概率
    public ArrayList GetDestSkill( int i_nSrcSkillID , int i_nItemID )
    {
        foreach (RealizationInfo rInfo in allRealizations)
        {
            if ( rInfo.nItemID != i_nItemID )
            {
                continue;
            }

            foreach (int sid in rInfo.srcSkillList)
            {
                if ( sid == i_nSrcSkillID)
                {
                    ArrayList retArray = new ArrayList();
                    foreach (SkillRatio srt in rInfo.destSkillList)
                    {
                        RealizeSkillInfo rs = new RealizeSkillInfo();
                        rs.nSkillID = srt.nSkillID;
                        rs.nRatio = srt.nRatio;
                        FightSkillInfo si = Main.dataMgr.skillData.GetFightSkill(rs.nSkillID);
                        // Targets missing from Main.dataMgr.skillData are left out, so the result
                        // can be shorter than destSkillList.
                        if (si != null)
                        {
                            rs.strSkillName = si.szName;
                            retArray.Add(rs);
                        }
                    }
                    return retArray;
                }
            }
        }
        return null;
    }
}
#endregion
