/*
 * Groups interchangeable obstacle patterns under a weight that can be loaded from configuration.
 * AvailablePattern hands out the first pattern, in list order, that is not currently spawned, or
 * null when all are in use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorreLin
{
    [System.Serializable]
    public class ObstacePatternWeight
    {
        public List<ObstaclePattern> m_ObstaclePatterns = new List<ObstaclePattern>();
        public string m_ConfigName;
        public float m_Weight = 1.0f;

        public ObstaclePattern AvailablePattern
        {
            get
            {
                foreach (ObstaclePattern pattern in m_ObstaclePatterns)
                {
                    if (!pattern.IsSpawned)
                    {
                        return pattern;
                    }   
                }

                return null;
            }
        }

        public void LoadWeight()
        {
            // 1 is the default handed to the configuration lookup for this key.
            m_Weight = ConfigurationManager.Instance.GetFloatValue(m_ConfigName, 1.0f);
        }
    }
}
