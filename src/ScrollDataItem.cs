using UnityEngine;

/// <summary>
/// An entry of a scrolling list; its <c cref="ScrollItemController">ScrollItemController</c> puts it in an item container.
/// </summary>
public class ScrollDataItem : MonoBehaviour
{
}
