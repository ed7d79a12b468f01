/// <summary>
/// Kinds of ice cube; NONE comes first, so it is the default value.
/// </summary>
public enum IceCubeType
{
    NONE,
    NORMAL,
    CRACK,
    BOOSTER_BUBBLE,
    BOOSTER_ORANGE
}
