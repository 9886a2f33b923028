/// <summary>
/// AI 的行为：躲避、撞人、阻拦
/// </summary>
public enum AiSmallState
{
    Avoid,
    Knock,
    Hinder,
}
