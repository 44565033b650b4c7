/// <summary>
/// Keeps shader property names as string constants, each starting with an underscore; the class has
/// no other members.
/// </summary>
public static class ShaderConstants
{
    public const string PARAM_RATIO = "_Ratio";

    public const string PARAM_COLOR = "_Color";

    public const string PARAM_MAIN_TEXTURE = "_MainTex";

    public const string PARAM_RAMP_TEXTURE = "_RampTex";

    public const string PARAM_SRC_TEXTURE = "_SrcTex";

    public const string PARAM_RESOLUTION = "_Resolution";

    public const string PARAM_ORIGIN = "_Origin";

    public const string PARAM_SIZE = "_Size";

    /// <summary>
    /// The four clip constants map Top, Bottom, Left and Right to properties named _Position, so
    /// the C# names and the property names differ.
    /// </summary>
    public const string PARAM_CLIP_TOP = "_PositionTop";

    public const string PARAM_CLIP_BOTTOM = "_PositionBottom";

    public const string PARAM_CLIP_LEFT = "_PositionLeft";

    public const string PARAM_CLIP_RIGHT = "_PositionRight";

    public const string PARAM_DESATURATION_RATIO = "_DesaturationRatio";
}
