/*
 * Read-only holder for one ad request: a location name, a prefix for that location, and a reward
 * value, all set once by the constructor with no validation, so null or empty strings are stored
 * as given.
 */
namespace Landano.Advertisements.Services
{
    public class Advertisement
    {
        private string m_Location;
        private string m_LocationPrefix;
        private float m_RewardValue;

        public Advertisement(string location, float reward, string locationPrefix)
        {
            m_Location = location;
            m_LocationPrefix = locationPrefix;
            m_RewardValue = reward;
        }

        public string Location
        {
            get
            {
                return m_Location;
            }
        }

        public string LocationPrefix
        {
            get
            {
                return m_LocationPrefix;
            }
        }

        public float RewardValue
        {
            get
            {
                return m_RewardValue;
            }
        }
    }
}
