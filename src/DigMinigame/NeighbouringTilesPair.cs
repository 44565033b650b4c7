/*
 * Serializable pair mapping an orientation to a list of tiles, one entry of a per-direction tile
 * table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DigMinigame {
  [Serializable]
  public class NeighbouringTilesPair : Utilities.SerializableKeyValuePair<eOrientation, List<Tile>>
  {
    public NeighbouringTilesPair()
      : base()
    {
    }
  }
}
