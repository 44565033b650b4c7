/*
 * Runs the console payoff state sequence and closes it. The object deactivates itself on Awake
 * until the progress bar turns it on. StartFlow stores the completion callback and enters the
 * mission-appears state. When a state switch leaves no current state, the background renderers and
 * godray sprites fade out. When the background fade ends, the object deactivates and fires the
 * callback.
 */
using TelraTia.Extensions;
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.Scenes.DisasterMap.Payoff
{
    public class ConsolePayoffContext : Context
    {
        public delegate void OnConsolePayoffComplete();

        private const float BACKGROUND_FADE_TIME = 0.5f;

        [Header("Components")]
        [SerializeField]
        private ConsoleProgressBar m_ProgressBar;

        [Header("Backgrounds")]
        [SerializeField]
        private GameObject m_BackgroundAnchor;
        [SerializeField]
        private GameObject m_GodrayAnchor;

        private OnConsolePayoffComplete m_OnConsolePayoffComplete;

        public ConsoleProgressBar ProgressBar { get { return m_ProgressBar; } }

        protected override void Awake()
        {
            base.Awake();
            gameObject.SetActive(false);
        }

        public void StartFlow(OnConsolePayoffComplete onConsolePayoffComplete)
        {
            m_OnConsolePayoffComplete = onConsolePayoffComplete;
            SetCurrentState(eConsolePayoffStateId.MISSIONAPPEARS_STATE);
        }

        public override void SetCurrentState(string stateId)
        {
            base.SetCurrentState(stateId);

            // No current state after a switch means the sequence has run out, which starts the
            // closing fades.
            if (m_CurrentState == null)
            {
                OnStatesDone();
            }
        }

        private void OnStatesDone()
        {
            // Fade Out Backgrounds.
            List<Renderer> backgroundRenderers = new List<Renderer>();
            m_BackgroundAnchor.GetComponentsInChildren<Renderer>(false, backgroundRenderers);
            // Both fades last 0.5 seconds, but only the background fade ends the context through
            // OnContextDone.
            this.StartStoppableCoroutine(Utilities.FadeUtilities.FadeRenderer(backgroundRenderers, 0.0f, BACKGROUND_FADE_TIME, OnContextDone));

            // Fade Out Godrays.
            List<LandanoSprite> godrayRenderers = new List<LandanoSprite>();
            m_GodrayAnchor.GetComponentsInChildren<LandanoSprite>(false, godrayRenderers);
            this.StartStoppableCoroutine(Utilities.FadeUtilities.FadeLandanoSprite(godrayRenderers, 0.0f, BACKGROUND_FADE_TIME));
        }

        private void OnContextDone()
        {
            gameObject.SetActive(false);

            if (m_OnConsolePayoffComplete != null)
            {
                m_OnConsolePayoffComplete();
                // Cleared after the call so each StartFlow yields at most one completion.
                m_OnConsolePayoffComplete = null;
            }
        }
    }
}
