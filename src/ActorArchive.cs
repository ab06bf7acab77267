/*
 * Serializable save containers holding per-role archives plus favorability type/value pairs,
 * filled by ActorManager.GetActorData and read by LoadActorData.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

[System.Serializable]
public class FavorabilityInfo
{
    public FavorabilityType eType;
    public int nValue;
}

[System.Serializable]
public class ActorArchive
{
    public List<RoleArchive> actorList = new List<RoleArchive>();
    public List<FavorabilityInfo> favorabilityList = new List<FavorabilityInfo>();
}
