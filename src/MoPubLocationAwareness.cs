/// <summary>
/// Three location-awareness modes, implicitly numbered 0 to 2 in order.
/// </summary>
public enum MoPubLocationAwareness
{
	TRUNCATED,
	DISABLED,
	NORMAL
}
