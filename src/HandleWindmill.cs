/*
 * Spins this object's parent about its up axis by minus Speed degrees per second, 10 at the
 * default, and kills any controlled actor that enters the trigger.
 */
using UnityEngine;

public class HandleWindmill : MonoBehaviour
{

    private Transform tr;
    private Transform parentTr;
    public float Speed = 10.0f;

    void Start()
    {
        tr = this.transform;
        parentTr = tr.parent.transform;
    }

    void Update()
    {
        parentTr.Rotate(Vector3.up, -(Time.deltaTime * Speed));
        return;
    }


    void OnTriggerEnter(Collider col)
    {
        ActorComponent actor = col.GetComponent<ActorComponent>();
        if (actor == null)
            return;

        if (actor.GetActor() == null)
            return;

        if (!actor.GetActor().IsBeControlled()) return;
        actor.GetActor().Dead();
    }
}
