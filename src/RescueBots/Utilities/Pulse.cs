/*
 * Animates localScale in a coroutine. Each pulse follows a half sine from the rest scale up to
 * m_PulseScale times it and back over m_PulseTime seconds. A burst is m_PulseCount pulses, after
 * which the callback runs. When repeating, the coroutine waits and plays another burst. The rest
 * scale is captured at the start and restored by Stop.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RescueBots.Utilities
{
    /// <summary>
    /// Scales its object up to m_PulseScale and back, m_PulseCount times in a row.
    /// </summary>
    public class Pulse : MonoBehaviour
    {
        [SerializeField]
        private float m_PulseScale = 1.2f;

        [SerializeField]
        private float m_PulseTime = 0.3f;

        [SerializeField]
        private int m_PulseCount = 2;

        private Coroutine m_Pulsing;
        private Vector3 m_RestScale;

        /// <summary>
        /// Plays the pulses, then calls onPulsed; when repeating, starts again after
        /// timeBetweenPulses seconds until Stop.
        /// </summary>
        public void CountedPulse(Action onPulsed, float timeBetweenPulses, bool repeat)
        {
            // Stopping first restores the previous rest scale, so a call made mid-pulse does not
            // record an enlarged scale as the new rest.
            Stop();
            m_RestScale = transform.localScale;
            m_Pulsing = StartCoroutine(Pulsing(onPulsed, timeBetweenPulses, repeat));
        }

        public void Stop()
        {
            if (m_Pulsing != null)
            {
                StopCoroutine(m_Pulsing);
                m_Pulsing = null;
                transform.localScale = m_RestScale;
            }
        }

        private IEnumerator Pulsing(Action onPulsed, float timeBetweenPulses, bool repeat)
        {
            do
            {
                for (int i = 0; i < m_PulseCount; i++)
                {
                    for (float t = 0f; t < m_PulseTime; t += Time.deltaTime)
                    {
                        // Example: with m_PulseTime 0.3 and m_PulseScale 1.2, t = 0.15 gives
                        // sin(π/2) = 1 and the full 1.2 times scale, while t near 0 or 0.3 gives
                        // about 1.
                        transform.localScale = m_RestScale * Mathf.Lerp(1f, m_PulseScale, Mathf.Sin(Mathf.PI * t / m_PulseTime));
                        yield return null;
                    }

                    // The loop ends before t reaches m_PulseTime, so the scale is snapped back to
                    // rest exactly.
                    transform.localScale = m_RestScale;
                }

                if (onPulsed != null)
                {
                    onPulsed();
                }

                if (repeat)
                {
                    yield return new WaitForSeconds(timeBetweenPulses);
                }
            }
            while (repeat);

            // This is reached only without repeat; clearing the handle makes a later Stop skip a
            // coroutine that has already finished.
            m_Pulsing = null;
        }
    }
}
