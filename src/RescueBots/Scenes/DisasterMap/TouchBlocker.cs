/*
 * Registers with the TouchManager while enabled and answers true from FingerBegin for every touch
 * that begins; it does nothing with moves, ends or cancels.
 */
using UnityEngine;

namespace RescueBots.Scenes.DisasterMap
{
    /// <summary>
    /// While enabled, takes every new touch before any button or other handler sees it.
    /// </summary>
    public class TouchBlocker : MonoBehaviour, ITouchHandler
    {
        public GameObject Owner
        {
            get { return gameObject; }
        }

        private void OnEnable()
        {
            SingletonComponent<TouchManager>.Instance.RegisterTouchHandler(this);
        }

        private void OnDisable()
        {
            // The TouchManager may already be gone when this object is disabled during teardown,
            // so unregistering is skipped when no instance exists.
            if (!SingletonComponent<TouchManager>.IsInstanceNull)
            {
                SingletonComponent<TouchManager>.Instance.UnregisterTouchHandler(this);
            }
        }

        /// <summary>
        /// Returns true for every touch without looking at the event.
        /// </summary>
        public bool FingerBegin(TouchEvent evt)
        {
            return true;
        }

        public void FingerMove(TouchEvent evt)
        {
        }

        public void FingerEnd(TouchEvent evt)
        {
        }

        public void FingerCancel(TouchEvent evt)
        {
        }
    }
}
