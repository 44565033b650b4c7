/*
 * Repeats the base class's depth positioning in every LateUpdate and then passes the new z to the
 * optional m_OnReposition delegate, so listeners can follow the depth.
 */
using UnityEngine;

namespace WorldMap.Entities.Components
{
    public class AutoDepth2DDynamic : AutoDepth2DStatic
    {
        public delegate void OnReposition( float zPosition );

        public OnReposition m_OnReposition;

        protected virtual void LateUpdate()
        {
            Reposition();
            if ( m_OnReposition != null )
            {
                m_OnReposition( transform.position.z );
            }
        }

        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
