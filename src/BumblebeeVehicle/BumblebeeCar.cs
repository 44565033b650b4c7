/*
 * Moves a car visual sideways while a PlayableDirector timeline plays. MoveCar starts the timeline
 * from time 0. Each unpaused frame, Update sets the visual's x between two anchors using m_Ratio.
 * Once the timeline reaches its duration, Update stops it and rewinds it to 0 so MoveCar can start
 * it again.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace BumblebeeVehicle
{
    public class BumblebeeCar : MonoBehaviour
    {
        [SerializeField]
        private Transform m_CarVisual;

        [SerializeField]
        private Transform m_StartPosition;
        [SerializeField]
        private Transform m_EndPosition;

        private BumblebeeVehicleController m_Controller;

        [SerializeField]
        private PlayableDirector m_Timeline;
        /// <summary>
        /// True from MoveCar starting the timeline until Update finds its end; the car position is
        /// only driven in between.
        /// </summary>
        private bool m_IsPlaying = false;
        [SerializeField, Range(0f, 1f)]
        private float m_Ratio;

        private void Update()
        {
            if(!PauseManager.Instance.IsPaused)
            {
                if(m_Timeline.time >= m_Timeline.duration)
                {
                    m_Timeline.Stop();
                    
                    // Rewinding to 0 re-arms MoveCar, whose guard accepts only a timeline at time
                    // 0; Evaluate applies that frame.
                    m_Timeline.time = 0;
                    m_Timeline.Evaluate();
                    
                    m_IsPlaying = false;
                }
                else if(m_IsPlaying)
                {
                    MoveCarPosition();
                }
            }
        }

        public void Initialize()
        {
            m_StartPosition.localPosition = Vector3.zero;
            m_Controller = BumblebeeVehicleController.CastedInstance;
        }

        public void MoveCar()
        {
            // Calls made after the timeline has left time 0 are ignored, so a running move cannot
            // be restarted.
            if(m_Timeline.time == 0)
            {
                m_Timeline.initialTime = 0f;
                m_Timeline.Evaluate();
                m_Timeline.Play();
                m_IsPlaying = true;
            }
        }

        private void MoveCarPosition()
        {
            Vector3 pos = m_CarVisual.position;
            // Only x is interpolated, and y and z keep their values. For example, start x -2, end
            // x 8 and m_Ratio 0.25 give x 0.5.
            pos.x = Mathf.Lerp(m_StartPosition.position.x, m_EndPosition.position.x, m_Ratio);
            m_CarVisual.position = pos;
        }
    }
}
