/*
 * Succeeds when at least nConditionNo listed targets are among the actors the fighter is attacked
 * by, and targets the nearest usable one.
 */
using UnityEngine;
using System.Collections;

public class SurroundMe : AICondition
{
	public SurroundMe()
	{
	}
	
	protected override bool ReachSelf ()
	{
		// An empty or null attacker list fails at once, even when nConditionNo is 0.
		if (actor.fighter.GetBeAttackedActors() == null || actor.fighter.GetBeAttackedActors().Count == 0)
		{
			return false;
		}
		
		int nMinRule = nConditionNo;
		int nCount = 0;
		Actor ovActor = null;
		float fDistance = 0.0f;
		
		ArrayList aTargetList = GetTargetList();
		foreach (AITargetInfo aiTgeInfo in aTargetList)
		{
			if (actor.fighter.GetBeAttackedActors().Contains(aiTgeInfo.actor))
			{
				// The count includes targets that fail CanUseSkillToTarget, so with rule 2 and two
				// attackers, one usable target still succeeds.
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
