/*
 * Plays the boss marker payoff when the completed mission count sits exactly on a boss threshold
 * that has a marker, and finishes at once otherwise. First the inlay fades in on a tinted material
 * copy while the marker scales up over 0.2 seconds. TriggerComplete then fires, the marker holds
 * its size for a short timer and is restored, and the inlay is destroyed. At the same time a
 * coroutine grows and fades the icon. UpdateState drives the timer, and the state reports done
 * partway through the icon coroutine.
 */
using TelraTia.Extensions;
using RescueBots.Utilities;
using System.Collections;
using UnityEngine;

namespace RescueBots.Scenes.DisasterMap.Payoff
{
    public class ConsolePayoffBossMarkerState : ConsolePayoffState
    {
        private static readonly Color32    INLAY_COLOUR      = new Color32(30, 232, 105, 255);
        private static readonly Vector3    BOSS_MARKER_SCALE = new Vector3(1.25f, 1.25f, 1.0f);
        private static readonly Vector3    SCALE_SPEED       = new Vector3(5.0f, 5.0f, 0.0f);

        [Header("SFX")]
        [SerializeField]
        private AudioClip m_IconChangeSFX;

        private const float BOUNCE_TIME_IN   = 0.2f;
        private const float BOUNCE_TIME_OUT  = 0.13333334f;
        private const float ICON_FADE_DELAY  = 0.3f;
        private const float ICON_FADE_TIME   = 0.4f;

        /// <summary>
        /// Marker scale captured in OnBegin and restored when the bounce out ends.
        /// </summary>
        private Vector3 m_OriginalScale = Vector3.one;
        /// <summary>
        /// Duration is supplied on each Start call.
        /// </summary>
        private Timer   m_Timer         = new Timer(0.0f, false);

        private BossMarker m_BossMarker;
        private LandanoSprite m_Inlay;
        private Material    m_InlayMaterial;

        private LandanoSprite m_Icon;
        private StoppableCoroutine m_IconOut;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (m_IconOut != null)
            {
                m_IconOut.Stop();
                m_IconOut = null;
            }

            Clean();
        }

        public override void OnBegin()
        {
            base.OnBegin();

            // Cleared first so a marker from an earlier run is not reused when no threshold
            // matches.
            m_BossMarker = null;
            if (m_ConsolePayoffContext.ProgressBar.IsBossThresholdReached(ref m_BossMarker, MissionManager.Instance.CompletedMissionCount)
            &&  m_BossMarker != null)
            {
                m_OriginalScale = m_BossMarker.transform.localScale;

                m_BossMarker.GetPayoffAssets(out m_Inlay, out m_Icon);

                // Hide Icon Until It's Supposed To Appear In Sequence.
                m_Icon.MeshRenderer.enabled = false;

                ColourRampingUtilities.SetSpriteColour(m_Inlay, ColourRampingUtilities.eConsoleBossMarker.COMPLETED);
                // The inlay starts invisible and fades in during the bounce in.
                m_Inlay.Alpha = 0.0f;

                // A private material copy carries the tint and desaturation so the shared material
                // is untouched; Clean destroys it.
                m_InlayMaterial = new Material(m_Inlay.MeshRenderer.sharedMaterial);
                    m_InlayMaterial.color = INLAY_COLOUR;
                    m_InlayMaterial.SetFloat("_DesaturationRatio", 1.0f);
                m_Inlay.MeshRenderer.sharedMaterial = m_InlayMaterial;

                // Start Initial Bounce In.
                m_Timer.IsHandlingPauseManager = true;
                m_Timer.m_OnUpdate             = OnBouncingIn;
                m_Timer.m_OnDone               = OnBounceInDone;
                m_Timer.Start(BOUNCE_TIME_IN);

                // Play SFX
                AudioManager.Instance.PlaySFX(m_IconChangeSFX);
            }
            else
            {
                m_IsDone = true;
            }
        }

        public override void UpdateState()
        {
            base.UpdateState();
            m_Timer.Update();
        }

        private void OnBouncingIn()
        {
            // Fraction of the bounce in elapsed. At 0.1 of the 0.2 seconds the inlay is at half
            // alpha and the marker is halfway to 1.25 scale.
            float ratio = m_Timer.TimeSpent / m_Timer.StartTime;
            m_Inlay.Alpha                = ratio;
            m_BossMarker.transform.localScale = Vector3.LerpUnclamped(m_OriginalScale, BOSS_MARKER_SCALE, ratio);
        }

        private void OnBounceInDone()
        {
            m_BossMarker.TriggerComplete();

            m_Inlay.Alpha = 1.0f;
            // Exact end values, whatever the last update's ratio was.
            m_BossMarker.transform.localScale = BOSS_MARKER_SCALE;

            // Start Bouncing Out.
            m_Timer.m_OnUpdate = null;
            m_Timer.m_OnDone   = OnBounceOutDone;
            // With no update callback, the marker holds its enlarged scale for this time and snaps
            // back in OnBounceOutDone.
            m_Timer.Start(BOUNCE_TIME_OUT);

            m_IconOut = this.StartStoppableCoroutine(IconOut());
        }

        private void OnBounceOutDone()
        {
            m_BossMarker.transform.localScale = m_OriginalScale;
            m_BossMarker.OnCompleted();

            // Destroy Inlay.
            if (m_Inlay != null)
            {
                Destroy(m_Inlay.gameObject);
                m_Inlay = null;
            }

            Clean();
        }

        private IEnumerator IconOut()
        {
            m_Icon.MeshRenderer.enabled = true;

            for (float t = 0.0f; t <= ICON_FADE_DELAY; t += Time.deltaTime)
            {
                // Grows the icon by 5 per second in x and y, about 1.5 over the 0.3 second delay.
                m_Icon.transform.localScale += SCALE_SPEED * Time.deltaTime;

                yield return null;
            }

            // The state reports done here, so the sequence can move on while the icon is still
            // fading.
            m_IsDone = true;

            for (float t = 0.0f; t <= ICON_FADE_TIME; t += Time.deltaTime)
            {
                m_Icon.transform.localScale += SCALE_SPEED * Time.deltaTime;
                // Linear fade over 0.4 seconds; at 0.2 seconds the alpha is 0.5.
                m_Icon.Alpha                 = 1.0f - t / ICON_FADE_TIME;

                yield return null;
            }

            m_Icon.MeshRenderer.enabled = false;

            m_IconOut = null;
        }

        private void Clean()
        {
            if (m_InlayMaterial != null)
            {
                Destroy(m_InlayMaterial);
                m_InlayMaterial = null;
            }
        }
    }
}
