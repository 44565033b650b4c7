/*
 * Handles touch began, moved and ended events; only the began handler returns a bool.
 */
using UnityEngine;

public interface ITouchable
{
  bool OnTouchBegan( TouchEvent evt );
  void OnTouchMoved(TouchEvent evt);
  void OnTouchEnded(TouchEvent evt);
}
