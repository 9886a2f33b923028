/// <summary>
/// 赛车模式：剧情、多人、无尽挑战
/// </summary>
public enum GameModel
{
    Story,
    Multiplayer,
    Infinite,
}
