/*
 * Plays the victory. It hides the laser arm, starts the cheer animation and a random ending voice
 * line, and finishes only after the voice line has ended and the clip's length has elapsed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    public class LaserOutro : MinigameOutroState
    {
        private const string CHEER_ANIMATION = "Bumblebee_Victory";
        private const string HUMAN_CHEER_ANIMATION = "HappyJump";

        [SerializeField] private Animator m_BotAnimator;
        [SerializeField] private GameObject m_ArmController;
        [SerializeField] private List<string> m_EndVOs;

        private float m_TargetTime;
        private float m_CurrentTime;
        private bool m_IsVoDone;

        public override void OnBegin()
        {
            base.OnBegin();

            // The speed is set to 1 because the laser states can leave the animator frozen at
            // speed 0.
            m_ArmController.SetActive(false);

            m_BotAnimator.Play(CHEER_ANIMATION, 0);
            m_BotAnimator.speed = 1f;
            m_BotAnimator.Update(0f);
            // Reads the clip right after Play; the zero-time update above applies the state
            // change so the clip info for layer 0 is filled that same frame.
            m_TargetTime = m_BotAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length;

            // Integer Random.Range excludes its upper bound, so any index from 0 to Count - 1 can
            // be chosen.
            string voPath = m_EndVOs[UnityEngine.Random.Range(0, m_EndVOs.Count)];
            VOController.sVOInfo voInfo = new VOController.sVOInfo(voPath);
            VOController.Instance.PlayVO(voInfo, OnVoEnded);
        }

        public override void UpdateState()
        {
            base.UpdateState();

            m_CurrentTime += Time.deltaTime;

            // Both conditions are needed: a short voice line waits for the clip, and a long one
            // holds the state past the clip's end.
            if (m_IsVoDone && m_CurrentTime > m_TargetTime)
            {
                m_IsDone = true;
            }
        }

        private void OnVoEnded()
        {
            m_IsVoDone = true;
        }
    }
}
