/*
 * Plays named segments of a Morbot's legacy Animation clips and chains them through completion
 * callbacks. Each successful play starts a fresh Timer, advanced from Update only while the game
 * is not paused, and that timer's end (or reaching the segment's end time) runs the stored
 * callback. Flying repeats itself, landing and reloading fall back to standing idle, shooting
 * leads to a reload, and a stun clears its own flag when its clip finishes.
 */
using System;
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    /// <summary>
    /// Segment of one clip: start and end are clip times in seconds, an end time of zero or less
    /// means play to the clip's end, and speed is set on the clip state before playing.
    /// </summary>
    [Serializable]
    public class AnimationData
    {
        public string m_AnimationName;
        public float m_StartTime;
        public float m_EndTime;
        public float m_Speed = 1f;
    }

    public class MorbotAnimationController : MonoBehaviour
    {
        private const string IDLE_SFX = "TRBGRH_BBL_MorbotCharge";
        private const string MORBOT_LAND = "TRBGRH_BBL_MorbotLands";

        [SerializeField]
        private Animation m_Animation;

        [Header("Animation Names")]
        [SerializeField]
        private AnimationData m_FlyAnimation;
        [SerializeField]
        private AnimationData m_LandAnimation;
        [SerializeField]
        private AnimationData m_StandIdleAnimation;
        [SerializeField]
        private AnimationData m_ShootAnimation;
        [SerializeField]
        private AnimationData m_ReloadAnimation;
        [SerializeField]
        private AnimationData m_StunAnimation;

        private bool m_IsFlying;
        private bool m_IsStunned;
        /// <summary>
        /// Replaced on every successful PlayAnimation, so only the most recently started clip can
        /// fire its callback.
        /// </summary>
        private Timer m_AnimationTimer;
        private AnimationData m_CurrentAnimation;
        private Action m_OnAnimationDone;

        public GameObject Animation { get { return m_Animation.gameObject; } }

        private void Update()
        {
            if (PauseManager.Instance.IsPaused)
                return;

            if (m_AnimationTimer != null)
                m_AnimationTimer.Update();
        }

        private void OnDestroy()
        {
            m_AnimationTimer = null;
            m_OnAnimationDone = null;
        }

        public void FlyIdle()
        {
            m_IsFlying = true;

            // The done callback replays the fly clip, so flying repeats until another play call
            // replaces the timer and the callback.
            PlayAnimation(m_FlyAnimation, () => { FlyIdle(); });
        }

        public void LandToIdle()
        {
            m_IsFlying = false;

            AnimationClip clip = m_Animation.GetClip(m_LandAnimation.m_AnimationName);
            // Half the land clip's length is passed as the third argument of the sound call; with
            // no clip the sound is skipped, but landing still chains to stand idle.
            if (clip != null)
                AudioManager.Instance.PlaySFX(MORBOT_LAND, false, clip.length/2, 1f);

            PlayAnimation(m_LandAnimation, () => { StandIdle(); });
        }

        public void StandIdle()
        {
            AudioManager.Instance.PlaySFX(IDLE_SFX, false, 0, 1f);
            PlayAnimation(m_StandIdleAnimation);
        }

        public void Shoot()
        {
            PlayAnimation(m_ShootAnimation, () => { Reload(); });
        }

        public void StunBegin()
        {
            // Repeated stun calls are ignored until the stun clip's callback clears the flag.
            if (!m_IsStunned)
            {
                m_IsStunned = true;

                PlayAnimation(m_StunAnimation, () => { StunEnd(); });
            }
        }

        public void StunEnd()
        {
            if (m_IsStunned)
            {
                m_IsStunned = false;
            }
        }

        public void OnTargetedEnd()
        {
            if (m_IsFlying)
            {
                FlyIdle();
            }
            else
            {
                Reload();
            }

        }

        private void Reload()
        {
            PlayAnimation(m_ReloadAnimation, () => { StandIdle(); });
        }

        private void PlayAnimation(AnimationData animationData, Action onAnimationDone = null)
        {
            if (m_Animation != null && 
                !string.IsNullOrEmpty(animationData.m_AnimationName) && 
                m_Animation.GetClip(animationData.m_AnimationName) != null)
            {
                m_CurrentAnimation = animationData;
                m_OnAnimationDone = onAnimationDone;

                // For a 2 s clip with start 0.5 and end 1.5: 2 - 0.5 = 1.5, then minus 2 - 1.5 =
                // 0.5, so the timer runs 1.0 s, which equals end minus start.
                float totalTime = m_Animation.GetClip(animationData.m_AnimationName).length - animationData.m_StartTime;
                totalTime -= animationData.m_EndTime > 0 ? m_Animation.GetClip(animationData.m_AnimationName).length - animationData.m_EndTime : 0;

                m_Animation[animationData.m_AnimationName].speed = animationData.m_Speed;
                m_Animation[animationData.m_AnimationName].time = animationData.m_StartTime;
                m_Animation.Play(animationData.m_AnimationName);

                m_AnimationTimer = new Timer(0f, false);
                m_AnimationTimer.m_OnUpdate = UpdateAnimation;
                m_AnimationTimer.m_OnDone = OnAnimationDone;
                m_AnimationTimer.Start(totalTime);
            }
            else
            {
                // With no Animation component, no name or no matching clip, the callback runs at
                // once, so the chain still advances.
                if (onAnimationDone != null)
                    onAnimationDone();
            }
        }

        private void UpdateAnimation()
        {
            // Compares the timer's elapsed time, counted from zero, with the segment's end time,
            // and ends the segment as soon as it is reached.
            if (m_CurrentAnimation.m_EndTime > 0 && m_AnimationTimer.TimeSpent >= m_CurrentAnimation.m_EndTime)
                OnAnimationDone();
        }

        private void OnAnimationDone()
        {
            if (m_OnAnimationDone != null)
                m_OnAnimationDone();
        }
    }
}
