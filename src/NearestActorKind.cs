/*
 * Adds nothing to AICondition beyond an empty constructor.
 */
using UnityEngine;

public class NearestActorKind : AICondition
{
	public NearestActorKind()
	{		
	}
}
