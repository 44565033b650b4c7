using UnityEngine;

/// <summary>
/// The shared parent of the draggable item containers of a list.
/// </summary>
public class DraggableItemContainerManager : MonoBehaviour
{
    public DraggableScrollItemController ScrollController { get; set; }
}
