/*
 * Extends the scroll item controller so that it can build draggable item containers. On
 * initialization it hands itself to the container manager, if one is assigned. When it creates a
 * container, it either defers to the base class or builds a new GameObject with a
 * DraggableItemContainer set up from this controller's fields, places it under a parent, and
 * tracks it in m_ItemContainers.
 */
using UnityEngine;

public class DraggableScrollItemController : ScrollItemController
{
    public bool HandleMultipleTouch
    {
        get
        {
            return m_HandleMultipleTouch;
        }
    }

    public DraggableItemContainerManager m_ItemContainersManager = null;
    public Vector2 m_ItemDragDeltaTolerance = new Vector2(30, 30);
    public bool m_ItemContainerIsDraggable = true;
    public bool m_AutoDestroyDraggableItemContainer = true;
    public bool m_HandleTouchesOutOfBounds = true;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Only the reference is cleared; the manager object itself is left alone.
        m_ItemContainersManager = null;
    }

    protected override void Initialize(bool force = false)
    {
        if (m_IsInitialized && !force)
        {
            return;
        }

        // The manager link is set before base initialization runs, so the manager already points
        // at this controller by then.
        if (m_ItemContainersManager != null)
        {
            m_ItemContainersManager.ScrollController = this;
        }

        base.Initialize(force);
    }

    protected override void CreateItemContainer(string itemContainerName)
    {
        if (!m_ItemContainerIsDraggable)
        {
            base.CreateItemContainer(itemContainerName);
        }
        else
        {
            GameObject itemContainerGo = new GameObject(itemContainerName);
            DraggableItemContainer itemContainer = null;

            // Settings are copied once, at creation, so later changes to this controller's fields
            // do not reach existing containers.
            itemContainer = itemContainerGo.AddComponent<DraggableItemContainer>();
            itemContainer.m_IsVertical = m_IsVertical;
            itemContainer.m_DragDeltaTolerance = m_ItemDragDeltaTolerance;
            itemContainer.ScrollController = this;
            itemContainer.ItemContainersManager = m_ItemContainersManager;
            itemContainer.TouchPriority = m_TouchPriority;
            itemContainer.m_AutoDestroy = m_AutoDestroyDraggableItemContainer;
            itemContainer.m_HandleTouchesOutOfBounds = m_HandleTouchesOutOfBounds;
            itemContainer.HandleMultipleTouch = m_HandleMultipleTouch;

            // The container goes under the manager's object when a manager is assigned, otherwise
            // under this controller.
            GameObject goMng = (m_ItemContainersManager != null ?
                                m_ItemContainersManager.gameObject : gameObject);

            itemContainerGo.transform.parent = goMng.transform;
            // Resets the local transform so the container sits exactly on its parent.
            itemContainerGo.transform.localPosition = Vector3.zero;
            itemContainerGo.transform.localEulerAngles = Vector3.zero;
            itemContainerGo.transform.localScale = Vector3.one;

            itemContainerGo.AddComponent<BoxCollider>();
            m_ItemContainers.Add(itemContainerGo);
        }
    }
}
