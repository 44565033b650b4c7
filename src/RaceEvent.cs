/*
 * Base component whose overridable StartEvent hook does nothing until a subclass overrides it.
 */
using UnityEngine;

public class RaceEvent : MonoBehaviour
{
    public virtual void StartEvent() { }
}
