/// <summary>
/// Seven car states; Move is 0 and the default value.
/// </summary>
public enum CarState
{
    Move,
    DriftLeft,
    DriftRight,
    Fly,
    Invalid,
    Die,
    Finish,
}
