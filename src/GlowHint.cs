/// <summary>
/// A glow played once on a button or a spot.
/// </summary>
public class GlowHint : BaseHint
{
}
