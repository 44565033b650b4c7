using UnityEngine;

namespace PuppetAnimation
{
    /// <summary>
    /// Called each frame with the puppet's transform; gives the angle in degrees the puppet faces.
    /// </summary>
    public interface IAnimationControlType
    {
        float Update(Transform transform);
    }
}
