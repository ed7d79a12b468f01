/// <summary>
/// Two modes, TAP and AIM; TAP comes first, so it is the default.
/// </summary>
public enum PlaneChooserMode
{
    TAP,
    AIM
}
