/*
 * Selects a skill target by HP: the highest for Max, the lowest for Min. The chosen actor and its
 * distance go into result.
 */
using UnityEngine;
using System.Collections;

public class HPRank : AICondition
{
	enum HPRankType
	{
		None,
		Max,
		Min,
	}
	
	public HPRank()
	{
	}
	
	private HPRankType eRankType = HPRankType.Max;
	
	protected override bool ReachSelf ()
	{
		eRankType = (HPRankType)nConditionNo;
		
		Actor ovActor = null;
		float fov = 0;
		int nHP = 0;
		
		ArrayList aTargetList = GetTargetList();
		foreach (AITargetInfo aiTgeInfo in aTargetList)
		{
			int nObjHP = aiTgeInfo.actor.attrCtrl.GetAttribute(AttributeType.HP);
			// The first usable target seeds nHP, and later ones win only on a strict comparison.
			// For Min, HP values 50, 20, 30 pick 20. With None, the first usable target stays.
			if (ovActor == null || 
				(eRankType == HPRankType.Max && nObjHP > nHP) || 
				(eRankType == HPRankType.Min && nObjHP < nHP))
			{
				if (!CanUseSkillToTarget(aiTgeInfo.actor))
				{
					continue;
				}				
				ovActor = aiTgeInfo.actor;
				fov = aiTgeInfo.fDistance;
				nHP = nObjHP;
			}
		}
		
		if (ovActor != null)
		{
			result.aiTarget = ovActor;
			result.fDistance = fov;
			return true;
		}
		
		return false;
	}
}
