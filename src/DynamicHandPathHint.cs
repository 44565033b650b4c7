using UnityEngine;

/// <summary>
/// The hand path hint between two world positions.
/// </summary>
public class DynamicHandPathHint : TelraTia.Extensions.AnimatedHandPathHint
{
    public override void StartHint(Vector3 from, Vector3 to)
    {
        Transform parent = Hand.parent;

        if (parent != null)
        {
            from = parent.InverseTransformPoint(from);
            to = parent.InverseTransformPoint(to);
        }

        base.StartHint(from, to);
    }
}
