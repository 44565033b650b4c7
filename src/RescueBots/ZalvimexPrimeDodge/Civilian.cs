/*
 * Obstacle variant that shows a civilian anchor with a looping HelpCenter animation while it
 * moves. The anchor is shown by Initialize and StartMoving and hidden by Hit and StopMoving, and
 * the tap hint is started by StartMoving and stopped by StopMoving.
 */
using System.Collections;
using TelraTia.LandanoAnimations;
using UnityEngine;

namespace RescueBots.ZalvimexPrimeDodge
{
    public class Civilian : Obstacle
    {
        #region InspectorVariables
        [Space]
        [SerializeField]
        private GameObject m_CivilianAnchor;
        [SerializeField]
        private TapHint m_Hint;
        #endregion
        #region MemberVariables
        private LandanoAnimator m_Animator;
        #endregion
        public override void Initialize(float speed, float stopX, float startX, float playerLeftExtent, System.Action onObstacleStop)
        {

            base.Initialize(speed, stopX, startX, playerLeftExtent, onObstacleStop);

            m_CivilianAnchor.SetActive(true);
            // Looked up only here; PlayAnimation does nothing when no LandanoAnimator sits under
            // the anchor, so StartMoving animates only after Initialize has found one.
            m_Animator = m_CivilianAnchor.GetComponentInChildren<LandanoAnimator>();
            PlayAnimation();
        }

        public override void StartMoving(System.Action successfulDodge)
        {
            base.StartMoving(successfulDodge);
            m_Hint.StartHint();
            m_CivilianAnchor.SetActive(true);
            PlayAnimation();
        }

        /// <summary>
        /// Does not call the base Hit; it only hides the civilian anchor.
        /// </summary>
        public override void Hit()
        {
            m_CivilianAnchor.SetActive(false);
        }

        protected override void StopMoving()
        {
            base.StopMoving();
            m_Hint.StopHint();
            // Turn off anchor, this makes women and child invisible but still active so they can 
            // be tapped
            if (m_CivilianAnchor.activeSelf)
                m_CivilianAnchor.SetActive(false);
        }
        private void PlayAnimation()
        {
            if (m_Animator != null)
            {
                Hashtable data = new Hashtable();
                data.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
                m_Animator.Play("HelpCenter", data);
            }
        }
    }
}
