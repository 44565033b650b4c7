namespace BumblebeeVehicle
{
    /// <summary>
    /// The quick repeated taps shown over the boost button.
    /// </summary>
    public class RapidTapHint : TapHint
    {
    }
}
