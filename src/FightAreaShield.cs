using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class SingleFightAreaShield
{
    public int nID;
    public bool bOpenFlag;
}

[Serializable]
public class FightAreaShieldArchive
{
    public List<SingleFightAreaShield> fightAreaShieldList = new List<SingleFightAreaShield>();
}
