using UnityEngine;

/// <summary>
/// A tap shown on a point of the world.
/// </summary>
public class TapHint : BaseHint
{
    public virtual void StartHint(Vector3 position)
    {
        transform.position = position;
        StartHint();
    }
}
