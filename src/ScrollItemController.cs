/*
 * On Start, moves each ScrollDataItem under this object into a new empty GameObject named after
 * the item, parents that container to this object and records the containers in order. The
 * orientation, touch priority and multiple-touch fields are only stored here.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list: each ScrollDataItem below it is moved into an item container of its own,
/// named after the item.
/// </summary>
public class ScrollItemController : MonoBehaviour
{
    [SerializeField]
    protected bool m_IsVertical = true;

    [SerializeField]
    protected int m_TouchPriority = 0;

    [SerializeField]
    protected bool m_HandleMultipleTouch = false;

    protected bool m_IsInitialized;
    protected List<GameObject> m_ItemContainers = new List<GameObject>();

    protected virtual void Start()
    {
        Initialize();
    }

    protected virtual void OnDestroy()
    {
        m_ItemContainers.Clear();
    }

    protected virtual void Initialize(bool force = false)
    {
        // A forced call finds the items again inside their containers and gives each one a new
        // container; the earlier containers stay in the list.
        if (m_IsInitialized && !force)
        {
            return;
        }

        m_IsInitialized = true;
        // With its default argument, GetComponentsInChildren skips inactive objects, so inactive
        // items are left where they are.
        foreach (ScrollDataItem item in GetComponentsInChildren<ScrollDataItem>())
        {
            CreateItemContainer(item.name);
            // The container just created is the last one in the list; passing false keeps the
            // item's local position relative to its new parent.
            item.transform.SetParent(m_ItemContainers[m_ItemContainers.Count - 1].transform, false);
        }
    }

    protected virtual void CreateItemContainer(string itemContainerName)
    {
        GameObject itemContainerGo = new GameObject(itemContainerName);
        itemContainerGo.transform.SetParent(transform, false);
        m_ItemContainers.Add(itemContainerGo);
    }
}
