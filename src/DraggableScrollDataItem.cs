/*
 * Extends the scroll data item with a public draggable flag, on by default.
 */
using UnityEngine;

public class DraggableScrollDataItem : ScrollDataItem
{
    public bool m_IsDraggable = true;
}
