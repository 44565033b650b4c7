using UnityEngine;

namespace Landano.CrossPromo
{
    /// <summary>
    /// Bridge to the device's side of the cross-promo, which reports back by message to the
    /// listener's object. This platform has no device side, so nothing reports.
    /// </summary>
    public static class NativeApp
    {
        private static MonoBehaviour m_Listener;

        public static void SetListener(MonoBehaviour listener)
        {
            m_Listener = listener;
        }
    }
}
