using UnityEngine;

namespace WorldMap.Entities.Components
{
    public class AutoDepth2DStatic : MonoBehaviour
    {
        public Vector3 m_OffSet = new Vector3();
        private Vector3 m_AppliedOffSet = new Vector3();

        protected virtual void Start()
        {
            Initialize();
        }
        public virtual void Initialize()
        {
            Reposition();
        }
        public virtual void Reposition()
        {
            Vector3 pos = transform.position - m_AppliedOffSet;
            // Depth follows height, so objects lower on screen get a smaller z and sit in front;
            // the 384 offset shifts every z by the same amount. Example: y = 100 gives z = 484
            // before the offset is added.
            pos.z = pos.y + 384f;

            // The offset is added after z is set from y, so m_OffSet.z shifts depth and x/y nudge
            // the position. The previously applied offset is removed first, so repeated calls do not drift.
            m_AppliedOffSet = m_OffSet;
            transform.position = pos + m_OffSet;
        }
    }
}
