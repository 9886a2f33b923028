/// <summary>
/// Weather modes, whose values count up from zero in declaration order.
/// </summary>
public enum WeatherType
{
    normal = 0,
    rain,
    snow,
    fog,
    night,
}
