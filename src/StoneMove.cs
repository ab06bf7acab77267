/*
 * For every physics step any collider stays in this trigger, passes the parent's name to
 * LYZ.SetMoveStone.
 */
using UnityEngine;

public class StoneMove : MonoBehaviour
{

    private Transform parentTransform;
	void Start ()
    {
        parentTransform = this.transform.parent;
	}
    void OnTriggerStay(Collider collider)
    {
        Main.leveMgr.LYZ.SetMoveStone(parentTransform.name);
    }
}
