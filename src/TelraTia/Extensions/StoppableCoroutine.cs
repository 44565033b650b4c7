/*
 * Wraps an IEnumerator in a driver coroutine, Run, that steps it by hand. A Stop flag and the
 * Unity Coroutine handle both end it. Yielding the inner routine's Current passes nested yield
 * instructions on to Unity, so they still wait as usual.
 */
namespace TelraTia.Extensions
{
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// A coroutine that can be stopped through its handle. Started with
    /// MonoBehaviour.StartStoppableCoroutine.
    /// </summary>
    public class StoppableCoroutine
    {
        private IEnumerator m_Routine;
        private bool m_IsHandlingPauseManager;
        private bool m_IsStopped;
        private MonoBehaviour m_Owner;
        private Coroutine m_Coroutine;

        public StoppableCoroutine(MonoBehaviour owner, IEnumerator routine, bool isHandlingPauseManager)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_IsHandlingPauseManager = isHandlingPauseManager;
            // StartCoroutine runs Run up to its first yield at once, so the routine's first step
            // happens before the constructor returns and m_Coroutine is assigned.
            m_Coroutine = owner.StartCoroutine(Run());
        }

        public void Stop()
        {
            // The flag also covers a Stop made during that first step, while m_Coroutine is still
            // null: Run sees it on its next loop and exits.
            m_IsStopped = true;

            if (m_Owner != null && m_Coroutine != null)
            {
                m_Owner.StopCoroutine(m_Coroutine);
            }
        }

        /// <summary>
        /// While the PauseManager is paused, a routine handling it waits without resuming.
        /// </summary>
        private IEnumerator Run()
        {
            while (!m_IsStopped)
            {
                if (m_IsHandlingPauseManager && !PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused)
                {
                    // Waits one frame without advancing the inner routine, so a paused routine
                    // resumes exactly where it was.
                    yield return null;
                }
                else if (m_Routine.MoveNext())
                {
                    yield return m_Routine.Current;
                }
                else
                {
                    yield break;
                }
            }
        }
    }

    public static class MonoBehaviourExtensions
    {
        public static StoppableCoroutine StartStoppableCoroutine(this MonoBehaviour self, IEnumerator routine, bool isHandlingPauseManager = false)
        {
            return new StoppableCoroutine(self, routine, isHandlingPauseManager);
        }
    }
}
