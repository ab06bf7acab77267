/// <summary>
/// AI条件选出的目标及其距离
/// </summary>
public struct AITargetInfo
{
    public Actor actor;
    public float fDistance;
}
