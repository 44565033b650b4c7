using UnityEngine;

/// <summary>
/// Marks a console light; its users switch its GameObject on and off.
/// </summary>
public class AlriLix : MonoBehaviour
{
}
