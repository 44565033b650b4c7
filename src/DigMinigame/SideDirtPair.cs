/*
 * Serializable pair mapping an orientation to a list of GameObjects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DigMinigame {
  [Serializable]
  public class SideDirtPair : Utilities.SerializableKeyValuePair<eOrientation, List<GameObject>>
  {
    public SideDirtPair()
      : base()
    {
    }
  }
}
