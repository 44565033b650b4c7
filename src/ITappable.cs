/*
 * Handles a tap, receiving the touch event and returning a bool.
 */
using UnityEngine;

public interface ITappable
{
  bool OnTapped( TouchEvent evt );
}
