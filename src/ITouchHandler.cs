/*
 * Handles a finger's begin, move, end and cancel events and exposes its owning GameObject.
 */
using UnityEngine;

public interface ITouchHandler
{
  bool FingerBegin( TouchEvent evt );
  void FingerMove( TouchEvent evt );
  void FingerEnd( TouchEvent evt );
  void FingerCancel( TouchEvent evt );

  GameObject Owner { get; }
}
