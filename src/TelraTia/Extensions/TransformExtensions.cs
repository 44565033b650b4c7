namespace TelraTia.Extensions
{
    using UnityEngine;

    public static class TransformExtensions
    {
        /// <summary>
        /// Puts the transform on its parent's origin, unrotated and unscaled.
        /// </summary>
        public static void ResetLocalValues(this Transform self)
        {
            self.localPosition = Vector3.zero;
            self.localRotation = Quaternion.identity;
            self.localScale = Vector3.one;
        }
    }
}
