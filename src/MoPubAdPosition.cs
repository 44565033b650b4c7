/// <summary>
/// Seven screen anchor positions, implicitly numbered from 0 (TopLeft).
/// </summary>
public enum MoPubAdPosition
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}
