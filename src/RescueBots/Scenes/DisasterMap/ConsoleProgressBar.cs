/*
 * Places a progress arrow along a Bezier path and clips the bar to match completed missions within
 * the current boss segment. Initialize reads the mission counts and spawns a marker under each
 * boss anchor. It then finds the segment between boss thresholds that holds the count, maps the
 * in-segment fraction onto the x range between the matching anchors, snaps that to the path and
 * applies it. During a payoff it also computes the position for one more mission and activates the
 * boss or normal payoff. StartPayoffSequence runs that payoff, while UpdateProgressBar(ratio)
 * moves between the two positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.Scenes.DisasterMap
{
    public class ConsoleProgressBar : MonoBehaviour
    {
        [Header("Progress Bar")]
        [SerializeField]
        private ConsoleProgressBarAsset m_ProgressBar;

        [SerializeField]
        private BezierPath m_ProgressPath;

        private int m_TotalMissions;

        [Header("Progress Arrow")]
        [SerializeField]
        private Transform m_ProgressArrow;

        [SerializeField]
        private Transform m_MinArrowLimit;
        [SerializeField]
        private Transform m_MaxArrowLimit;

        [Header("Boss Markers")]
        [SerializeField]
        private BossMarker m_Template;

        [SerializeField]
        private List<Transform> m_BossThresholds = new List<Transform>();

        [Header("Payoff Sequences")]
        [SerializeField]
        private Payoff.ConsolePayoffContext m_NormalPayoff;
        [SerializeField]
        private Payoff.ConsolePayoffContext m_BossPayoff;
        private Payoff.ConsolePayoffContext m_TargetPayoff;

        private Vector3 m_StartPosition;
        private Vector3 m_EndPosition;

        private Vector3 m_CurrentPosition;

        /// <summary>
        /// Passed to every spawned boss marker; the materials stored as values are owned here and
        /// destroyed in OnDestroy.
        /// </summary>
        private Dictionary<Material, Material> m_SharedMaterials = new Dictionary<Material, Material>();

        private const string BOSS_MARKER_NAME_FORMAT = "{0}_{1}";

        public int  TotalMissions       { get { return m_TotalMissions; } }
        /// <summary>
        /// The unclamped x of the last applied position, which is also the bar's clip position.
        /// </summary>
        public float CurrentClipPosition { get { return m_CurrentPosition.x; } }

        private void OnDestroy()
        {
            foreach (Material mat in m_SharedMaterials.Values)
            {
                Destroy(mat);
            }
            m_SharedMaterials.Clear();
        }

        public void Initialize()
        {
            int completedMissions    = MissionManager.Instance.CompletedMissionCount;
            m_TotalMissions          = MissionManager.Instance.TotalMissions;

            int   completedBosses    = MissionManager.Instance.CompletedBossCount;
            IList<int> bosses        = MissionManager.Instance.BossThresholds;
            // Mission range of the current boss segment. It starts as 0 up to the first boss, or
            // covers the whole run when there are no bosses.
            MinMaxInt bossThresholds = new MinMaxInt(0, (bosses.Count > 0) ? bosses[0] : m_TotalMissions);

            var arrowPoints = m_ProgressPath.PathWorldPoints;
            float maxPosition = arrowPoints[arrowPoints.Count - 1].x;
            float minPosition = arrowPoints[0].x;
            // minPosition and maxBuffer are the world x values that match the segment's Min and
            // Max counts.
            float maxBuffer   = (m_BossThresholds.Count > 0) ? m_BossThresholds[0].position.x : maxPosition;

            // Once the last boss is passed, the segment runs to the total and ends at the path's
            // last point.
            if (bosses.Count > 0 && completedMissions >= bosses[bosses.Count - 1])
            {
                bossThresholds.Max = m_TotalMissions;
                maxBuffer          = maxPosition;
            }

            for (int i = 0; i < bosses.Count; i++)
            {
                if (i < m_BossThresholds.Count)
                {
                    BossMarker marker = Instantiate(m_Template, m_BossThresholds[i]);
                    // A template named X gives clones named X_01, X_02 and so on.
                    marker.name       = string.Format(BOSS_MARKER_NAME_FORMAT, m_Template.name, (i + 1).ToString("D2"));
                    marker.Initialize(i, completedBosses > i, completedMissions == bosses[i], m_SharedMaterials);
                }

                // Each passed boss moves the segment start to its threshold and anchor, and the
                // next boss, if still ahead, becomes the end. Example with bosses at 5 and 10 and
                // 7 missions done: the segment is 5 to 10, the ratio is 0.4, and the arrow sits
                // 40% of the way from the first anchor to the second.
                if (completedMissions >= bosses[i])
                {
                    bossThresholds.Min = bosses[i];
                    minPosition        = (i < m_BossThresholds.Count) ? m_BossThresholds[i].position.x : maxPosition;

                    if (i + 1 < bosses.Count
                    &&  completedMissions < bosses[i + 1])
                    {
                        bossThresholds.Max = bosses[i + 1];
                        maxBuffer          = (i + 1 < m_BossThresholds.Count) ? m_BossThresholds[i + 1].position.x : maxPosition;
                    }
                }
            }

            // Hidden only after cloning, so the clones stay active.
            m_Template.gameObject.SetActive(false);

            float ratio    = Mathf.InverseLerp(bossThresholds.Min, bossThresholds.Max, completedMissions);
            m_StartPosition = arrowPoints[0];
            m_StartPosition.x               = Mathf.LerpUnclamped(minPosition, maxBuffer, ratio);
            // Only x carries progress. The rest of the first path point just seeds the
            // nearest-point lookup that snaps the result onto the curve.
            m_StartPosition = m_ProgressPath.GetPointOnPath(m_ProgressPath.GetNearestPoint(m_StartPosition));
            UpdateProgressBar(m_StartPosition, completedMissions);

            if (MissionManager.Instance.IsInPayoff)
            {
                // Uses the same segment with one more mission to give the payoff's target point.
                // InverseLerp clamps, so reaching a boss threshold lands exactly on its anchor.
                ratio         = Mathf.InverseLerp(bossThresholds.Min, bossThresholds.Max, completedMissions + 1);
                m_EndPosition = arrowPoints[0];
                m_EndPosition.x = Mathf.LerpUnclamped(minPosition, maxBuffer, ratio);
                m_EndPosition = m_ProgressPath.GetPointOnPath(m_ProgressPath.GetNearestPoint(m_EndPosition));

                ActivatePayoffSequence();
            }
        }

        public void StartPayoffSequence(Payoff.ConsolePayoffContext.OnConsolePayoffComplete onPayoffComplete)
        {
            if (m_TargetPayoff != null)
            {
                m_TargetPayoff.StartFlow(onPayoffComplete);
            }
        }

        private void ActivatePayoffSequence()
        {
            m_TargetPayoff = (MissionManager.Instance.CurrentMission.IsBossFight) ? m_BossPayoff : m_NormalPayoff;
            if (m_TargetPayoff != null)
            {
                m_TargetPayoff.gameObject.SetActive(true);
            }
        }

        public void UpdateProgressBar(float ratio)
        {
            // Reports the old mission count until ratio reaches 1, then one more.
            UpdateProgressBar(Vector3.Lerp(m_StartPosition, m_EndPosition, ratio), MissionManager.Instance.CompletedMissionCount + ((ratio < 1.0f) ? 0 : 1));
        }

        private void UpdateProgressBar(Vector3 position, int completedMissions)
        {
            m_CurrentPosition = position;

            // The bar clips at the raw x, even when the arrow below is clamped.
            m_ProgressBar.UpdateClipping(m_CurrentPosition.x, m_TotalMissions, completedMissions);

            if (m_MinArrowLimit != null
            &&  m_CurrentPosition.x < m_MinArrowLimit.position.x)
            {
                m_ProgressArrow.position = m_MinArrowLimit.position;
            }
            else if (m_MaxArrowLimit != null
                 &&  m_CurrentPosition.x > m_MaxArrowLimit.position.x)
            {
                m_ProgressArrow.position = m_MaxArrowLimit.position;
            }
            else
            {
                m_ProgressArrow.position = m_CurrentPosition;
            }

            if (m_MinArrowLimit != null
            &&  m_MaxArrowLimit != null)
            {
                // Rotation tracks progress over the whole run, not the current segment.
                m_ProgressArrow.rotation = Quaternion.Lerp(m_MinArrowLimit.rotation, m_MaxArrowLimit.rotation, completedMissions / (float)m_TotalMissions);
            }
        }

        public bool IsBossThresholdReached(ref BossMarker bossMarker, int completedMissions)
        {
            IList<int> thresholds = MissionManager.Instance.BossThresholds;
            // Only thresholds that have an anchor are checked, and the first one equal to the
            // count wins. bossMarker is left unchanged when nothing matches, and it is null when
            // the anchor holds no BossMarker.
            for (int i = 0; i < thresholds.Count && i < m_BossThresholds.Count; ++i)
            {
                if (completedMissions == thresholds[i])
                {
                    bossMarker = m_BossThresholds[i].GetComponentInChildren<BossMarker>();
                    return true;
                }
            }
            return false;
        }
    }
}
