/// <summary>
/// A gesture shown along a path; the id names the animation clip of the gesture (a swipe up, a
/// swipe down...).
/// </summary>
public class PathHint : BaseHint
{
    public virtual void StartHint(string id)
    {
        m_AnimationName = id;
        StartHint();
    }
}
