/*
 * Fades one lane's warning sprites in or out over a scaled timer and, after a fade-in has
 * finished, pulses their alpha along an animation curve until the warning is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace LorreLin
{
    [System.Serializable]
    public class Warning
    {
        [SerializeField]
        private GameObject m_Parent;
        [SerializeField]
        private List<LandanoSprite> m_Sprites = new List<LandanoSprite>();

        private bool m_IsEnabled = false;
        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
        }

        public Vector3 Position
        {
            get
            {
                return m_Parent.transform.position;
            }
        }

        [SerializeField]
        private float m_FadeTime;

        private ScaledTimer m_FadeTimer;

        private float m_AlphaFadeStart;
        private float m_AlphaFadeTarget;

        [SerializeField]
        private AnimationCurve m_AnimationCurve;
        [SerializeField]
        private float m_AnimationCurveTime = 1f;

        private float m_Time;

        public void Initialize()
        {
            // Runs the fade-done step while the warning is disabled and the target alpha is 0, so
            // every sprite starts transparent and the parent starts hidden.
            OnFadeDone();
        }

        public void Update(float timeScale)
        {
            if (m_FadeTimer != null)
            {
                m_FadeTimer.TimeScale = timeScale;
                m_FadeTimer.Update();

                if (m_IsEnabled)
                {
                    // The pulse only runs while no fade is in progress, so it takes over the alpha
                    // after a fade-in completes.
                    if (!m_FadeTimer.IsStarted)
                    {
                        UpdateAnimation(timeScale);
                    }
                }
                
            }
        }

        public void Enable(bool isEnabled)
        {
            if (isEnabled)
            {
                // The parent is only switched on here; when disabling, it stays visible until
                // OnFadeDone hides it at the end of the fade-out.
                m_Parent.SetActive(true);
            }

            m_IsEnabled = isEnabled;

            // Fading starts from the first sprite's current alpha, so reversing mid-fade continues
            // from where it was; at least one sprite is required.
            m_AlphaFadeStart = m_Sprites[0].Alpha;
            m_AlphaFadeTarget = isEnabled ? 1 : 0;

            StartFade();
        }

        private void StartFade()
        {
            // The timer is created once and reused by later fades.
            if (m_FadeTimer == null)
            {
                m_FadeTimer = new ScaledTimer(m_FadeTime);
                m_FadeTimer.m_OnUpdate = FadeUpdate;
                m_FadeTimer.m_OnDone = OnFadeDone;
            }

            m_FadeTimer.Start();
        }

        private void FadeUpdate()
        {
            foreach(LandanoSprite sprite in m_Sprites)
            {
                sprite.Alpha = Mathf.Lerp(m_AlphaFadeStart, m_AlphaFadeTarget, m_FadeTimer.Ratio);
            }
        }

        private void OnFadeDone()
        {
            foreach (LandanoSprite sprite in m_Sprites)
            {
                sprite.Alpha = m_AlphaFadeTarget;
            }

            if (!m_IsEnabled)
            {
                m_Parent.SetActive(false);
            }
        }

        private void UpdateAnimation(float timeScale)
        {
            m_Time += Time.deltaTime * timeScale;

            foreach(LandanoSprite sprite in m_Sprites)
            {
                // m_Time wraps by the curve length and is normalized to 0..1; with a curve time of
                // 2 and m_Time of 5, the curve is evaluated at 0.5.
                sprite.Alpha = m_AnimationCurve.Evaluate((m_Time % m_AnimationCurveTime) / m_AnimationCurveTime);
            }
        }
    }
}
