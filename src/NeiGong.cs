/// <summary>
/// 内功类
/// </summary>
public class NeiGong
{
    /// <summary>
    /// 内功信息
    /// </summary>
    public NeiGongInfo              neiGongInfo;

    /// <summary>
    ///  内功等级
    /// </summary>
    public int                      nLevel;

    public NeiGong()
    {
    }

    // 创建存档数据
    public bool CreateArchive( NeiGongArchive i_neiGongArchive )
    {
        // Only the ID and level are written; the info object is fetched again by ID on load.
        // Without info, nothing is written and false is returned.
        if( neiGongInfo == null )
            return false;
        
        i_neiGongArchive.nNeiGongID = neiGongInfo.nID;
        i_neiGongArchive.nLevel = nLevel;
        
        return true;
    }

    /// <summary>
    /// 读取存档数据
    /// </summary>
    /// <param name="i_neiGongArchive"></param>
    /// <returns></returns>
    public bool LoadArchive( NeiGongArchive i_neiGongArchive )
    {
        // A failed lookup still overwrites neiGongInfo with null and returns before nLevel is
        // touched, so the old level remains.
        neiGongInfo = Main.dataMgr.neiGongData.GetNeiGongInfo(i_neiGongArchive.nNeiGongID);
        if( neiGongInfo == null )
            return false;
        
        nLevel = i_neiGongArchive.nLevel;

        return true;
    }
}
