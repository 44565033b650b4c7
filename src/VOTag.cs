/// <summary>
/// VO names, as VOConstants holds them.
/// </summary>
public static class VOTag
{
    public const string TUTO_CH_RACE_02 = VOConstants.TUTO_CH_RACE_02;
}
