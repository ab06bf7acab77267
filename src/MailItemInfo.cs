/*
 * Plain record that pairs an ID with a count and has no behaviour.
 */
using UnityEngine;

public class MailItemInfo
{
    public int nID;
    public int nNum;

    public MailItemInfo()
    {
    }

}
