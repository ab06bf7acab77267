/*
 * Selects a skill target from GetTargetList by ChouHen attribute value and writes the chosen actor
 * and its distance into result, returning false when no target is usable.
 */
using UnityEngine;
using System.Collections;

public class ChouHen : AICondition
{
	enum ChouHenRankType
	{
		Max,
		Second,
	}
	
	public ChouHen()
	{		
	}
	
	ChouHenRankType eRankType;
	protected override bool ReachSelf ()
	{
		eRankType = (ChouHenRankType)nConditionNo;
		Actor ovActor = null;
		float fov = 0;
		int nChouHen = 0;
		ArrayList aTargetList = GetTargetList();
		foreach (AITargetInfo aiTgeInfo in aTargetList)
		{			
			int nObjineChouHen = aiTgeInfo.actor.attrCtrl.GetAttribute(AttributeType.ChouHen);
			// The first usable target is taken. Under Max, a later one replaces it only with a
			// strictly greater value, so values 3, 7, 7 keep the first 7. Under Second, the first
			// usable target stays.
			if (ovActor == null || (eRankType == ChouHenRankType.Max && nObjineChouHen > nChouHen))				
			{
				if (!CanUseSkillToTarget(aiTgeInfo.actor))
				{
					continue;
				}				
				ovActor = aiTgeInfo.actor;
				fov = aiTgeInfo.fDistance;
				nChouHen = nObjineChouHen;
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
