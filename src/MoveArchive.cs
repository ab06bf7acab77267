/*
 * Serializable record of an actor's position, rotation as x, y, z, w components, and move type.
 */
using System;

[Serializable]
public class MoveArchive
{
    public MoveArchive()
    {
    }

    public float posX;

    public float posY;

    public float posZ;

    public float rotX;

    public float rotY;

    public float rotZ;

    public float rotW;

    public ActorMoveType eMoveType;
}
