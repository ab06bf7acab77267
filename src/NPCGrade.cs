/*
 * Matches actors whose character type equals nConditionNo cast to FightCharacterType.
 */
using UnityEngine;

public class NPCGrade : AICondition
{
	public NPCGrade()
	{
	}
	
	protected override bool IsActorInvalid (Actor i_actor)
	{
		FightCharacterType eType = (FightCharacterType)nConditionNo;
		return i_actor.attrCtrl.GetCharacterType() == eType;
	}
}
