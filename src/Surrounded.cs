/*
 * Matches an actor being attacked by at least nConditionNo actors.
 */
using UnityEngine;

public class Surrounded : AICondition
{
	public Surrounded()
	{
	}
	
	protected override bool IsActorInvalid (Actor i_actor)
	{
		return (i_actor.fighter.GetBeAttackedActors().Count >= nConditionNo);
	}
}
