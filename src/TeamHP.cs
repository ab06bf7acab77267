/*
 * Counts targets below half of their MaxHP and succeeds when at least nConditionNo are found,
 * targeting the nearest usable one.
 */
using UnityEngine;
using System.Collections;

public class TeamHP : AICondition
{	
	public TeamHP()
	{
	}
	
	float fRatio = 0.5f;
	
	protected override bool ReachSelf ()
	{
		int nMinRule = nConditionNo;
		int nCount = 0;
		Actor ovActor = null;
		float fDistance = 0.0f;
		
		ArrayList aTargetList = GetTargetList();
		foreach (AITargetInfo aiTgeInfo in aTargetList)
		{
			int nHP = aiTgeInfo.actor.attrCtrl.GetAttribute(AttributeType.HP);
			int MaxHP = aiTgeInfo.actor.attrCtrl.GetAttribute(AttributeType.MaxHP);
			// With HP 40 of MaxHP 100, 40 < 0.5 × 100, so the target counts; exactly 50 does not.
			if (nHP < (fRatio * MaxHP))
			{
				// The count is taken before the usability check, so unusable targets still help
				// reach nMinRule.
				++nCount;
				
				if (!CanUseSkillToTarget(aiTgeInfo.actor))
				{
					continue;
				}
				
				if (ovActor == null || aiTgeInfo.fDistance < fDistance)
				{
					ovActor = aiTgeInfo.actor;
					fDistance = aiTgeInfo.fDistance;
				}
			}
		}
		
		if (ovActor != null && nCount >= nMinRule)
		{
			result.aiTarget = ovActor;
			result.fDistance = fDistance;
			return true;
		}		
		
		return false;		
	}
}
