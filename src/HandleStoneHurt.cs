/*
 * Kills an actor when it enters this trigger, but only if the collider has an ActorComponent, that
 * component returns an actor, and the actor is currently controlled.
 */
using UnityEngine;

public class HandleStoneHurt : MonoBehaviour
{
    void OnTriggerEnter(Collider obj)
    {
        ActorComponent actor = obj.GetComponent<ActorComponent>();
        if (actor == null)
            return;

        if (actor.GetActor() == null)
            return;

        if (!actor.GetActor().IsBeControlled()) return;
        actor.GetActor().Dead();
    }
}
