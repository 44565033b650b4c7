/// <summary>
/// Carries one touch's finger, position, movement, timing, tap count and Unity phase as a value.
/// </summary>
public struct TouchEvent
{
    public int fingerId;
    public UnityEngine.Vector2 position;
    public UnityEngine.Vector2 deltaPosition;
    public float deltaTime;
    public int tapCount;
    public UnityEngine.TouchPhase phase;
}
