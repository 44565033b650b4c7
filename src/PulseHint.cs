/// <summary>
/// A pulse of its object's scale, played by its animation.
/// </summary>
public class PulseHint : BaseHint
{
}
