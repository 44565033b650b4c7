/*
 * Slides the character vertically between marker heights: for the intro from m_Start to m_InGame,
 * and for the outro from m_InGame to m_End, keeping its current x and z. Each call creates a new
 * timer. The timer's update callback places the character along the curve, and its done callback
 * runs the caller's action. Update ticks only the latest timer, so starting one transition leaves
 * any earlier timer unticked. Unlike the character's timers, this one is ticked without a pause
 * check.
 */
using UnityEngine;

namespace LorreLin
{
    public class LorreLinTransitionController : MonoBehaviour
    {
        [SerializeField]
        private CharacterAnimationController m_CharacterAnimation;

        [SerializeField]
        private GameObject m_Character;

        [SerializeField]
        private Transform m_Start;

        [SerializeField]
        private Transform m_InGame;

        [SerializeField]
        private Transform m_End;

        private Timer m_Timer;
        private Vector3 m_StartPosition;
        private Vector3 m_EndPosition;

        [Header("Intro")]
        [SerializeField]
        private float m_IntroTime;

        [SerializeField]
        private AnimationCurve m_IntroCurve;
        private System.Action m_OnIntroDone;

        [Header("Outro")]
        [SerializeField]
        private float m_OutroTime;

        [SerializeField]
        private AnimationCurve m_OutroCurve;
        private System.Action m_OnOutroDone;

        private void Update()
        {
            if(m_Timer != null)
            {
                m_Timer.Update();
            }
        }

        public void PlayIntro(System.Action onIntroDone)
        {
            // This sends the same zero value that Seek sends on a frame with no horizontal
            // movement.
            m_CharacterAnimation.UpdateMoveAnimation(0f);

            m_OnIntroDone = onIntroDone;
            m_Timer = new Timer(m_IntroTime);
            m_Timer.m_OnUpdate = OnIntroUpdate;
            m_Timer.m_OnDone = OnIntroDone;

            // Both points start as a copy of the current position, and then only their heights are
            // set from the markers.
            m_StartPosition = m_EndPosition = m_Character.transform.position;
            m_StartPosition.y = m_Start.position.y;
            m_EndPosition.y = m_InGame.position.y;

            m_Timer.Start();
        }

        public void PlayOutro(System.Action outroDone)
        {
            m_CharacterAnimation.UpdateMoveAnimation(0f); 

            m_OnOutroDone = outroDone;
            m_Timer = new Timer(m_OutroTime);
            m_Timer.m_OnUpdate = OnOutroUpdate;
            m_Timer.m_OnDone = OnOutroDone;

            m_StartPosition = m_EndPosition = m_Character.transform.position;
            m_StartPosition.y = m_InGame.position.y;
            m_EndPosition.y = m_End.position.y;

            m_Timer.Start();
        }

        private void OnIntroUpdate()
        {
            // LerpUnclamped lets curve values outside 0 to 1 overshoot; for example, a value of
            // 1.1 places the character 10% beyond the in-game height.
            m_Character.transform.position = Vector3.LerpUnclamped(m_StartPosition, m_EndPosition, m_IntroCurve.Evaluate(m_Timer.Ratio));
        }

        private void OnIntroDone()
        {
            // A null callback is allowed and simply skipped.
            if (m_OnIntroDone != null)
            {
                m_OnIntroDone();
            }
        }

        private void OnOutroUpdate()
        {
            // The outro follows the same overshoot rule, using the outro curve.
            m_Character.transform.position = Vector3.LerpUnclamped(m_StartPosition, m_EndPosition, m_OutroCurve.Evaluate(m_Timer.Ratio));
        }

        private void OnOutroDone()
        {
            if (m_OnOutroDone != null)
            {
                m_OnOutroDone();
            }
        }
    }
}
