using UnityEngine;

public static class TrailRendererExtensions
{
    /// <summary>
    /// Removes the trail drawn so far, so a jump of the object draws no streak.
    /// </summary>
    public static void Reset(this TrailRenderer self, MonoBehaviour owner)
    {
        self.Clear();
    }
}
