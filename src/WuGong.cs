/*
 * Groups the FightSkillStatus objects for one WuGongInfo and saves them to, or restores them from,
 * a WuGongArchive. The constructor builds a fresh level-0 status for each skill ID that resolves
 * to a definition. LoadArchive instead rebuilds the list from the saved statuses. Statuses made by
 * either path start with no skill controller, so SetSkillCtrl must follow before their study or
 * upgrade checks are used.
 */
using System.Collections;

/// <summary>
/// 武功类
/// </summary>
public class WuGong
{
    /// <summary>
    /// 武功信息
    /// </summary>
    public WuGongInfo   wuGongInfo;		
    /// <summary>
    ///  武功技能状态列表
    /// </summary>
    public ArrayList		    
                        arrFightSkill   = new ArrayList();	

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="i_WuGongInfo"></param>
    public WuGong( WuGongInfo i_WuGongInfo )
    {
        // With null info, wuGongInfo stays null and the list stays empty, so a later CreateArchive
        // returns false.
        if( i_WuGongInfo == null)
            return;

        wuGongInfo = i_WuGongInfo;
        
        // 读取技能状态列表
		foreach( int nSkillID in wuGongInfo.skillIDList )
		{
			// Skill IDs without a definition are skipped, so the list may be shorter than
			// skillIDList.
			FightSkillInfo fightSkillInfo = Main.dataMgr.skillData.GetFightSkill( nSkillID );
			if( fightSkillInfo != null )
			{
				FightSkillStatus skillStatus = new FightSkillStatus();
				skillStatus.SetSkill( fightSkillInfo );
				arrFightSkill.Add( skillStatus );
			}
        }
    }

    /// <summary>
    /// 创建存档
    /// </summary>
    /// <param name="i_wuGongArchive"></param>
    /// <returns></returns>
    public bool CreateArchive( WuGongArchive i_wuGongArchive )
    {
        if( wuGongInfo == null )
            return false;
        
        i_wuGongArchive.nWuGongID = wuGongInfo.nID;

        // Statuses whose own CreateArchive fails, meaning they lack fightSkillInfo, are left out
        // of the saved list.
        foreach (FightSkillStatus skillStatus in arrFightSkill)
        {
            SkillStatusArchive skillArchive = new SkillStatusArchive();
            if (skillStatus.CreateArchive(skillArchive))
                i_wuGongArchive.skillList.Add(skillArchive);
        }
        return true;
    }

    /// <summary>
    /// 读取存档
    /// </summary>
    /// <param name="i_wuGongArchive"></param>
    /// <returns></returns>
    public bool LoadArchive( WuGongArchive i_wuGongArchive )
    {
		// If the lookup fails, false is returned and arrFightSkill keeps its previous contents.
		wuGongInfo = Main.dataMgr.wuGongData.GetWuGongInfo( i_wuGongArchive.nWuGongID );
        if( wuGongInfo == null )
            return false;

        // Clearing first replaces the constructor's defaults instead of appending to them. Skills
        // of this WuGong that are absent from the archive are not in the list afterwards.
        arrFightSkill.Clear();
        foreach (SkillStatusArchive skillArchive in i_wuGongArchive.skillList)
        {
            FightSkillStatus skillStatus = new FightSkillStatus();
            if (skillStatus.LoadArchive(skillArchive))
                arrFightSkill.Add(skillStatus);
        }
        return true;
    }
	
	public void SetSkillCtrl( SkillController i_skillCtrl )
	{
		// Every status needs the controller for CanStudy and CanUpgrade, so this must run again
		// after any LoadArchive.
		foreach( FightSkillStatus fightSkill in arrFightSkill )
		{
			fightSkill.SetSkillCtrl( i_skillCtrl );
		}
	}
}
