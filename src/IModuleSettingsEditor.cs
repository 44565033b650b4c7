/*
 * Declares one method that implementers use to draw a custom inspector.
 */
using UnityEngine;

public interface IModuleSettingsEditor {
  void DrawCustomInspector();
}
