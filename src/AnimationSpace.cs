/// <summary>
/// Whether HTMoveAnimation moves the world position or the local one.
/// </summary>
public enum AnimationSpace
{
    World,
    Local
}
