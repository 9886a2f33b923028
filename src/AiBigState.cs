/// <summary>
/// Two-member enum: AI has underlying value 0, Player has 1.
/// </summary>
public enum AiBigState
{
    AI,
    Player,
}
