/*
 * A scroll data item that also carries a list of GameObject sub-items, which other code can set or
 * replace, and releases that list when the component is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.StoreFront
{
    public class StoreFrontScrollDataItem : ScrollDataItem
    {
        #region Private Members

        private List<GameObject> m_SubItems;

        #endregion

        #region Public Properties

        public List<GameObject> SubItems { get => m_SubItems; set => m_SubItems = value; }

        #endregion

        #region Private Methods

        private void OnDestroy()
        {
            if (m_SubItems != null)
            {
                // Clear empties the list in place, so any other holder of the same list reference
                // also sees it empty.
                m_SubItems.Clear();
                m_SubItems = null;
            }
        }

        #endregion
    }
}
