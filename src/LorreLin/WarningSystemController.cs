/*
 * Keeps a count of front-line obstacles per lane and forwards the minigame time scale to the left,
 * centre and right lane warnings.
 */
using UnityEngine;
using DG.Tweening;

namespace LorreLin
{
    public class WarningSystemController : MonoBehaviour
    {
        [SerializeField]
        private Warning m_LeftWarning;
        [SerializeField]
        private Warning m_CenterWarning;
        [SerializeField]
        private Warning m_RightWarning;

        /// <summary>
        /// Per-lane counts: the spawner adds one for each lane when a group spawns, and the smash
        /// controller subtracts one when that group's front row passes the character.
        /// </summary>
        private int m_LeftLaneObstacleCount;
        private int m_CenterLaneObstacleCount;
        private int m_RightLaneObstacleCount;

        [Header("SFX")]
        [SerializeField]
        AudioClip m_WarningSFX;

        /// <summary>
        /// Lane warning positions, used by the smash controller as the slow-motion target for the
        /// character.
        /// </summary>
        public Vector3 LeftWarning
        {
            get
            {
                return m_LeftWarning.Position;
            }
        }

        public Vector3 RightWarning
        {
            get
            {
                return m_RightWarning.Position;
            }
        }

        public Vector3 CenterWarning
        {
            get
            {
                return m_CenterWarning.Position;
            }
        }

        public void Initialize()
        {
            m_LeftWarning.Initialize();
            m_CenterWarning.Initialize();
            m_RightWarning.Initialize();
        }

        public void OnUpdate(float timeScale)
        {
            m_LeftWarning.Update(timeScale);
            m_CenterWarning.Update(timeScale);
            m_RightWarning.Update(timeScale);
        }

        public void UpdateWarnings(int left, int center, int right)
        {
            // Counts are raw sums of the deltas with no clamping, so each +1 needs a matching -1
            // to bring a lane back to zero.
            m_LeftLaneObstacleCount += left;
            m_CenterLaneObstacleCount += center;
            m_RightLaneObstacleCount += right;
        }

        private void EnableWarnings()
        {
            m_LeftWarning.Enable(m_LeftLaneObstacleCount > 0);
            m_CenterWarning.Enable(m_CenterLaneObstacleCount > 0);
            m_RightWarning.Enable(m_RightLaneObstacleCount > 0);
        }
    }
}
