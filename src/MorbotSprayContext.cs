/// <summary>
/// Spray context for this variant, adding nothing to SprayContext.
/// </summary>
public class MorbotSprayContext : SprayContext
{
}
