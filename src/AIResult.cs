/*
 * Holds one condition's outcome: configured result type and skill, plus per-check target,
 * distance, block reason and cooldown, which Reset clears.
 */
using UnityEngine;

public class AIResult
{
    public AIResultType eType;
    public FightSkillInfo skill;
    public Actor aiTarget;
    public float fDistance;
    public CantUseSkillReason reason = CantUseSkillReason.Others;
    public float fCDTime;

    public

    AIResult()
    {
        Reset();
    }

    public void Reset()
    {
        aiTarget = null;
        fDistance = 0.0f;
        reason = CantUseSkillReason.Others;
        fCDTime = 0.0f;
    }
}
