/*
 * Plain record of an ID, a count and a name, with no behaviour.
 */
using UnityEngine;

public class RealItemInfo
{
    public int nID;
    public int nNum;
    
    public string strName = string.Empty;

    public RealItemInfo()
    {
    }
}
