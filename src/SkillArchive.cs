/*
 * Serializable save records for a character's WuGong and NeiGong progress. SkillArchive holds the
 * current NeiGong ID and one list of each archive type, and every WuGongArchive nests a
 * SkillStatusArchive per saved fight skill. Only IDs, levels and timing values are stored, and
 * definitions are looked up again by ID when loading.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 武功存档类
/// </summary>
[Serializable]
public class WuGongArchive
{
    public int					nWuGongID;
    public List<SkillStatusArchive>	skillList = new List<SkillStatusArchive>();
}

/// <summary>
/// 技能状态存档类
/// </summary>
[Serializable]
public class SkillStatusArchive
{
    public int      nSkillID;
    public string   strName		= string.Empty;
    public int      nLevel;
    /// <summary>
    /// Remaining cooldown seconds at save time (never negative), not an absolute time.
    /// </summary>
    public float    fLeftTimeToUse;
    public bool     bActive;
}

/// <summary>
/// 内功存档类
/// </summary>
[Serializable]
public class NeiGongArchive
{
    public int	nNeiGongID;
    public int	nLevel;
}

/// <summary>
/// 内功和武功存档类
/// </summary>
[Serializable]
public class SkillArchive
{
    public int nCurNeigongID;
    public List<WuGongArchive> wuGongArchiveList = new List<WuGongArchive>();
    public List<NeiGongArchive> neiGongArchiveList = new List<NeiGongArchive>();
}
