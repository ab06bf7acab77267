/*
 * Stores integer stats with range clamping. Attribute keeps a base value forced into [nMinValue,
 * nMaxValue] on every set, an extra value that is never clamped, and a lock rate that Lock caps at
 * 100 and Unlock floors at 0. GetValue clamps the sum of base and extra, and GetExtraValue derives
 * the effective extra from that clamped total. AttributeArchive groups a list of attributes with a
 * team flag and a name; both classes are marked [Serializable].
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region 属性类
[Serializable]
public class Attribute
{
    public AttributeType eType;
    public Int32 nMinValue;
    public Int32 nMaxValue;
    public Int32 nBaseValue;
    public Int32 nExtraValue;
    public Int32 nLockRate;

    public Attribute()
    {
    }

    /// <summary>
    /// The initial value is stored without clamping, unlike SetBaseValue.
    /// </summary>
    public Attribute(AttributeType i_eType, Int32 i_nMinValue, Int32 i_nMaxValue, Int32 i_nValue)
    {
        eType = i_eType;
        nMinValue = i_nMinValue;
        nMaxValue = i_nMaxValue;
        nBaseValue = i_nValue;
        nExtraValue = 0;
        nLockRate = 0;
    }

    //自身函数
    public void SetBaseValue(Int32 i_nBaseValue)
    {
        if (i_nBaseValue < nMinValue)
        {
            nBaseValue = nMinValue;
        }
        else if (i_nBaseValue > nMaxValue)
        {
            nBaseValue = nMaxValue;
        }
        else
        {
            nBaseValue = i_nBaseValue;
        }
    }

    public void SetExtraValue(Int32 i_nExtraValue)
    {
        nExtraValue = i_nExtraValue;
    }

    public void ChangeBaseValue(Int32 i_nValue)
    {
        SetBaseValue(nBaseValue + i_nValue);
    }

    public void ChangeExtraValue(Int32 i_nValue)
    {
        SetExtraValue(nExtraValue + i_nValue);
    }

    public Int32 GetValue()
    {
        // Example: min 0, max 100, base 90, extra 30 gives 120, returned as 100.
        Int32 nCurValue = nBaseValue + nExtraValue;
        if (nCurValue < nMinValue)
        {
            return nMinValue;
        }
        else if (nCurValue > nMaxValue)
        {
            return nMaxValue;
        }
        else
        {
            return nCurValue;
        }
    }

    public Int32 GetBaseValue()
    {
        return nBaseValue;
    }

    public Int32 GetExtraValue()
    {
        // Reports the clamped extra; with the numbers above it returns 10, not the stored 30.
        return GetValue() - nBaseValue;
    }

    public Boolean Lock(Int32 i_nLockRate)
    {
        // All or nothing: with 80 locked, Lock(30) returns false and leaves 80.
        if (nLockRate + i_nLockRate > 100)
        {
            return false;
        }
        else
        {
            nLockRate += i_nLockRate;
            return true;
        }
    }

    public Boolean Unlock(Int32 i_nUnlockRate)
    {
        nLockRate -= i_nUnlockRate;
        if (nLockRate < 0)
        {
            nLockRate = 0;
        }
        return true;
    }

    public Int32 GetLockRate()
    {
        return nLockRate;
    }
}
#endregion

#region 属性存储类
[Serializable]
public class AttributeArchive
{
    public TeamFlag eTeam;
    public String szName = String.Empty;
    public List<Attribute> arrAttributeList = new List<Attribute>();

    public AttributeArchive()
    {
    }
}
#endregion
